/*
 * Reads, writes and deletes single registry values addressed by a full path such as
 * "HKEY_CURRENT_USER\Software\X". Each method first splits the path with Resolve, which opens the
 * hive in its 64-bit view. Each method then disposes both the hive handle and the subkey handle
 * before it returns. A read tolerates a missing key, a write creates the key, and a delete turns a
 * missing key or value into domain exceptions.
 */
using System.Runtime.Versioning;

using Microsoft.Win32;

using WinPrivacyManager.Domain.Registry;

namespace WinPrivacyManager.Infrastructure.Registry;

/// <summary>
/// Direkter Registry-Zugriff: SetValue legt fehlende Keys an,
/// DeleteValue setzt einen existierenden Key und Wert voraus.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class RegistryAccess : IRegistryAccess
{
    public object? GetValue(string keyPath, string valueName)
    {
        (RegistryKey baseKey, string subKey) = Resolve(keyPath);
        using (baseKey)
        {
            using RegistryKey? key = baseKey.OpenSubKey(subKey, writable: false);
            // A missing subkey gives null instead of an exception, the same result as a missing
            // value.
            return key?.GetValue(valueName);
        }
    }

    public void SetValue(string keyPath, string valueName, object value, RegistryValueKind kind)
    {
        ArgumentNullException.ThrowIfNull(value);
        (RegistryKey baseKey, string subKey) = Resolve(keyPath);
        using (baseKey)
        {
            using RegistryKey key = baseKey.CreateSubKey(subKey, writable: true);
            key.SetValue(valueName, value, kind);
        }
    }

    public void DeleteValue(string keyPath, string valueName)
    {
        (RegistryKey baseKey, string subKey) = Resolve(keyPath);
        using (baseKey)
        {
            using RegistryKey key = baseKey.OpenSubKey(subKey, writable: true)
                ?? throw new RegistryKeyMissingException(keyPath);
            try
            {
                // With throwOnMissingValue, an absent value raises ArgumentException, which the
                // catch below turns into RegistryValueMissingException.
                key.DeleteValue(valueName, throwOnMissingValue: true);
            }
            catch (ArgumentException)
            {
                throw new RegistryValueMissingException(keyPath, valueName);
            }
        }
    }

    internal static (RegistryKey BaseKey, string SubKey) Resolve(string keyPath)
    {
        ArgumentNullException.ThrowIfNull(keyPath);
        // Only the first backslash splits the path: "hkey_local_machine\Software\A" gives
        // "hkey_local_machine" and "Software\A". A path without any backslash gives an empty
        // subkey.
        int separator = keyPath.IndexOf('\\', StringComparison.Ordinal);
        string basePart = separator < 0 ? keyPath : keyPath[..separator];
        string subKey = separator < 0 ? string.Empty : keyPath[(separator + 1)..];

        // Hive names match without regard to case, but short forms such as "HKCU" fall to the
        // default case and throw.
        RegistryHive hive = basePart.ToUpperInvariant() switch
        {
            "HKEY_CURRENT_USER" => RegistryHive.CurrentUser,
            "HKEY_LOCAL_MACHINE" => RegistryHive.LocalMachine,
            "HKEY_CLASSES_ROOT" => RegistryHive.ClassesRoot,
            "HKEY_USERS" => RegistryHive.Users,
            "HKEY_CURRENT_CONFIG" => RegistryHive.CurrentConfig,
            _ => throw new ArgumentException(
                $"Registry path must start with a valid base key name: {keyPath}", nameof(keyPath)),
        };

        // The 64-bit view is asked for, so a 32-bit process is not redirected to WOW6432Node. The
        // caller owns the returned base key and must dispose it.
        return (RegistryKey.OpenBaseKey(hive, RegistryView.Registry64), subKey);
    }
}
