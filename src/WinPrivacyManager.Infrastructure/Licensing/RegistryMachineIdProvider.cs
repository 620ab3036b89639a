/*
 * Returns the Windows MachineGuid read through the injected registry abstraction, trimmed, and
 * keeps the first non-empty result in the instance so later calls skip the registry.
 */
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Domain.Registry;

namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// Liest die stabile Windows-MachineGuid (HKLM\SOFTWARE\Microsoft\Cryptography).
/// </summary>
public sealed class RegistryMachineIdProvider(IRegistryAccess registry) : IMachineIdProvider
{
    internal const string KeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography";
    internal const string ValueName = "MachineGuid";

    private readonly IRegistryAccess _registry = registry ?? throw new ArgumentNullException(nameof(registry));
    /// <summary>
    /// Null until a read succeeds; a missing value throws without caching, so the next call reads
    /// the registry again.
    /// </summary>
    private string? _cached;

    public string GetMachineId()
    {
        if (_cached is not null) return _cached;

        var raw = _registry.GetValue(KeyPath, ValueName);
        // Whitespace-only values trim to empty and count as missing.
        var id = raw?.ToString()?.Trim();
        if (string.IsNullOrEmpty(id))
        {
            throw new InvalidOperationException("MachineGuid ist in der Registry nicht vorhanden.");
        }

        _cached = id;
        return id;
    }
}
