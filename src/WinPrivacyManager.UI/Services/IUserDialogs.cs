namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Notice and confirmation dialogs of the user interface in one shared implementation; the
/// view models work against this interface and stay testable without a running window host.
/// </summary>
public interface IUserDialogs
{
    /// <summary>Shows an informational notice.</summary>
    void ShowInformation(string title, string message);

    /// <summary>Shows a notice about a non-blocking deviation, such as a restart requirement.</summary>
    void ShowWarning(string title, string message);

    /// <summary>Shows an error notice in case of a blocking outcome or a failed action.</summary>
    void ShowError(string title, string message);

    /// <summary>Shows a yes/no confirmation dialog and returns true for confirmation.</summary>
    bool AskYesNo(string title, string message);
}
