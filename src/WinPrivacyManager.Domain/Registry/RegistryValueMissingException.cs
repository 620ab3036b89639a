namespace WinPrivacyManager.Domain.Registry;

/// <summary>
/// Represents an exception that is thrown when a specified registry value is not found.
/// </summary>
public sealed class RegistryValueMissingException : ArgumentException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RegistryValueMissingException"/> class
    /// with the specified registry key path and value name.
    /// </summary>
    /// <param name="keyPath">The path to the registry key.</param>
    /// <param name="valueName">The name of the registry value that could not be found.</param>
    public RegistryValueMissingException(string keyPath, string valueName)
        : base($"Registry value not found: {keyPath}\\{valueName}") { }
}
