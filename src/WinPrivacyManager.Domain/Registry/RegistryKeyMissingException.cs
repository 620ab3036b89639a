namespace WinPrivacyManager.Domain.Registry;

/// <summary>
/// Represents an exception that is thrown when a requested registry key is not found.
/// </summary>
public sealed class RegistryKeyMissingException : InvalidOperationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RegistryKeyMissingException"/> class
    /// with the specified registry key path.
    /// </summary>
    /// <param name="keyPath">The path to the registry key that could not be found.</param>
    public RegistryKeyMissingException(string keyPath)
        : base($"Registry key not found: {keyPath}") { }
}
