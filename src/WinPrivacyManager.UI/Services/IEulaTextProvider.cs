namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Provides the full text of the end-user license agreement for the user interface.
/// </summary>
public interface IEulaTextProvider
{
    /// <summary>Loads the full text of the license terms.</summary>
    Task<string> LoadAsync();
}
