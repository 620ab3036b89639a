// Stand-in for the Windows registry: an in-memory registry implementing IRegistryAccess with
// the semantics of RegistryAccess, so the tweak jobs run where no Windows registry exists.
using System.Globalization;
using Microsoft.Win32;
using WinPrivacyManager.Domain.Registry;

namespace WindowsRegistry;

/// <summary>
/// In-memory Windows registry: SetValue creates missing keys, GetValue gives null for a missing
/// key or value, DeleteValue needs an existing key and value. Key paths and value names are
/// case-insensitive and start with one of the hive names.
/// </summary>
public sealed class InMemoryRegistry : IRegistryAccess
{
    private static readonly string[] Hives =
    [
        "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_CLASSES_ROOT", "HKEY_USERS", "HKEY_CURRENT_CONFIG",
    ];

    private readonly Dictionary<string, Dictionary<string, object>> _keys = new(StringComparer.OrdinalIgnoreCase);
    private readonly Lock _lock = new();

    public object? GetValue(string keyPath, string valueName)
    {
        lock (_lock)
        {
            return _keys.TryGetValue(Normalize(keyPath), out var values)
                && values.TryGetValue(valueName, out var value) ? value : null;
        }
    }

    public void SetValue(string keyPath, string valueName, object value, RegistryValueKind kind)
    {
        ArgumentNullException.ThrowIfNull(value);
        var stored = kind switch
        {
            RegistryValueKind.DWord => Convert.ToInt32(value, CultureInfo.InvariantCulture),
            RegistryValueKind.String => Convert.ToString(value, CultureInfo.InvariantCulture)!,
            _ => value,
        };

        lock (_lock)
        {
            var key = Normalize(keyPath);
            if (!_keys.TryGetValue(key, out var values))
            {
                _keys[key] = values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            }

            values[valueName] = stored;
        }
    }

    public void DeleteValue(string keyPath, string valueName)
    {
        lock (_lock)
        {
            if (!_keys.TryGetValue(Normalize(keyPath), out var values))
            {
                throw new RegistryKeyMissingException(keyPath);
            }

            if (!values.Remove(valueName))
            {
                throw new RegistryValueMissingException(keyPath, valueName);
            }
        }
    }

    private static string Normalize(string keyPath)
    {
        ArgumentNullException.ThrowIfNull(keyPath);
        var trimmed = keyPath.TrimEnd('\\');
        var separator = trimmed.IndexOf('\\', StringComparison.Ordinal);
        var hive = separator < 0 ? trimmed : trimmed[..separator];
        if (!Hives.Contains(hive, StringComparer.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"Registry path must start with a valid base key name: {keyPath}", nameof(keyPath));
        }

        return trimmed;
    }
}
