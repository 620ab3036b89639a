namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Abstraction over the system tray icon, so the shell can hide to the tray and restore without
/// depending on a concrete implementation.
/// </summary>
public interface ITrayService : IDisposable
{
    /// <summary>Attaches the tray icon to the given window and shows it.</summary>
    void Initialize(Microsoft.UI.Xaml.Window window);

    /// <summary>Shows the window in the foreground from the tray.</summary>
    void Activate();

    /// <summary>Hides the window to the tray, optionally with a balloon tip.</summary>
    void HideToTray(bool showBalloon);

    /// <summary>Restores the window and brings it to the foreground (tray menu action).</summary>
    void RestoreFromTray();
}
