namespace WinPrivacyManager.Domain.Preferences;

/// <summary>
/// Defines a contract for storing and retrieving monitoring preferences.
/// </summary>
public interface IMonitoringPreferenceStore
{
    /// <summary>
    /// Gets a value indicating whether the application should check for changes.
    /// </summary>
    /// <value><see langword="true"/> if the application should check for changes; otherwise, <see langword="false"/>.</value>
    bool CheckChanges { get; }

    /// <summary>
    /// Sets a value indicating whether the application should check for changes.
    /// </summary>
    /// <param name="value"><see langword="true"/> to check for changes; otherwise, <see langword="false"/>.</param>
    void SetCheckChanges(bool value);
}
