using Microsoft.Win32;

namespace WinPrivacyManager.Domain.Registry;

/// <summary>
/// Defines methods for accessing and modifying the Windows registry.
/// </summary>
public interface IRegistryAccess
{
    /// <summary>
    /// Retrieves the value associated with the specified registry key and value name.
    /// </summary>
    /// <param name="keyPath">The path to the registry key.</param>
    /// <param name="valueName">The name of the value to retrieve.</param>
    /// <returns>The value associated with the specified key and value name.</returns>
    object GetValue(string keyPath, string valueName);

    /// <summary>
    /// Sets the value of the specified registry key and value name.
    /// </summary>
    /// <param name="keyPath">The path to the registry key.</param>
    /// <param name="valueName">The name of the value to set.</param>
    /// <param name="value">The value to set.</param>
    /// <param name="kind">The type of the value to set.</param>
    void SetValue(string keyPath, string valueName, object value, RegistryValueKind kind);

    /// <summary>
    /// Deletes the specified registry value.
    /// </summary>
    /// <param name="keyPath">The path to the registry key.</param>
    /// <param name="valueName">The name of the value to delete.</param>
    void DeleteValue(string keyPath, string valueName);
}
