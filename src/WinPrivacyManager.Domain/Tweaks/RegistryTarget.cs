using Microsoft.Win32;

namespace WinPrivacyManager.Domain.Tweaks;

/// <summary>
/// One registry value of a tweak.
/// </summary>
/// <param name="KeyPath">Full key path, starting with the hive name.</param>
/// <param name="ValueName">Name of the value.</param>
/// <param name="Kind">Registry type of the value.</param>
/// <param name="Desired">Value when the tweak is applied.</param>
/// <param name="Default">Windows default; <see langword="null"/> where reverting deletes the value.</param>
/// <param name="Revert">How the value is reverted.</param>
public sealed record RegistryTarget(
    string KeyPath,
    string ValueName,
    RegistryValueKind Kind,
    object Desired,
    object? Default,
    RevertMode Revert);
