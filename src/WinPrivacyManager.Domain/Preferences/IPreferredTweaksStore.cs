namespace WinPrivacyManager.Domain.Preferences;

/// <summary>
/// Provides methods for managing a collection of preferred tweak keys.
/// </summary>
public interface IPreferredTweaksStore
{
    /// <summary>
    /// Determines whether the store contains the specified tweak key.
    /// </summary>
    /// <param name="key">The tweak key to locate in the store.</param>
    /// <returns><see langword="true"/> if the tweak key exists in the store; otherwise, <see langword="false"/>.</returns>
    bool Contains(string key);

    /// <summary>
    /// Gets all the tweak keys in the store.
    /// </summary>
    /// <returns>A read-only collection containing all tweak keys in the store.</returns>
    IReadOnlyCollection<string> GetAll();

    /// <summary>
    /// Adds the specified tweak key to the store.
    /// </summary>
    /// <param name="key">The tweak key to add.</param>
    void Add(string key);

    /// <summary>
    /// Removes the specified tweak key from the store.
    /// </summary>
    /// <param name="key">The tweak key to remove.</param>
    void Remove(string key);
}
