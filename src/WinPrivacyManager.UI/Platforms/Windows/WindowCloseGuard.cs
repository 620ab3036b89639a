/*
 * Intercepts closing of the main window. Unless CloseRequestPolicy says no confirmation is needed,
 * the close is cancelled and the user is asked whether to quit: Yes removes the tray icon and
 * quits, and No hides the window to the tray with a balloon. A window subclass feeds every message
 * to SessionEndTracker, so a Windows session end is known before Closing is handled.
 */
using Microsoft.UI.Windowing;
using WinPrivacyManager.Application.Lifecycle;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.WinUI;

/// <summary>
/// Fragt beim Schliessen des Fensters nach, ob das Programm enden soll: Ja beendet es, Nein laesst es
/// im Tray weiterlaufen. Beendet Windows die Sitzung, wird nicht gefragt.
/// </summary>
public sealed class WindowCloseGuard(SessionEndTracker sessionEnd, IUserDialogs dialogs, ITrayService tray)
{
    /// <summary>
    /// This id differs from the tray service's subclass id 1, since both services subclass the same
    /// window.
    /// </summary>
    private const nuint SubclassId = 2;

    private readonly SessionEndTracker _sessionEnd = sessionEnd ?? throw new ArgumentNullException(nameof(sessionEnd));
    private readonly IUserDialogs _dialogs = dialogs ?? throw new ArgumentNullException(nameof(dialogs));
    private readonly ITrayService _tray = tray ?? throw new ArgumentNullException(nameof(tray));
    private NativeMethods.SubclassProc? _subclassProc;
    private bool _exitConfirmed;

    public void Initialize(Microsoft.UI.Xaml.Window window)
    {
        ArgumentNullException.ThrowIfNull(window);
        if (_subclassProc is not null)
        {
            return;
        }

        // Native code keeps only a function pointer, so without this field the delegate could be
        // garbage collected and the next window message would call freed code.
        _subclassProc = OnWindowMessage; // Delegat lebt so lange wie der Dienst
        NativeMethods.SetWindowSubclass(NativeMethods.GetHandle(window), _subclassProc, SubclassId, 0);
        window.AppWindow.Closing += OnClosing;
    }

    private void OnClosing(AppWindow sender, AppWindowClosingEventArgs args)
    {
        if (!CloseRequestPolicy.RequiresConfirmation(_sessionEnd.IsSessionEnding, _exitConfirmed))
        {
            return;
        }

        args.Cancel = true;
        if (_dialogs.AskYesNo(UiTexts.CloseConfirmTitle, UiTexts.CloseConfirmText))
        {
            // Set before Quit, so any later Closing reaches the policy as already confirmed.
            _exitConfirmed = true;
            _tray.Dispose();
            Microsoft.Maui.Controls.Application.Current?.Quit();
        }
        else
        {
            _tray.HideToTray(showBalloon: true);
        }
    }

    private nint OnWindowMessage(nint hWnd, uint message, nint wParam, nint lParam, nuint idSubclass, nuint refData)
    {
        _sessionEnd.HandleWindowMessage(message, wParam);
        return NativeMethods.DefSubclassProc(hWnd, message, wParam, lParam);
    }
}
