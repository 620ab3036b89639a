/*
 * Owns one shell tray icon tied to the main window. Initialize subclasses the window and adds the
 * icon, whose clicks arrive as CallbackMessage. HideToTray hides the window and may show a
 * balloon, RestoreFromTray shows and activates the window again, and Dispose removes the icon.
 * Initialize must run first; before it, the other methods do nothing.
 */
using System.Runtime.InteropServices;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.WinUI;

/// <summary>
/// Tray-Symbol ueber Shell_NotifyIcon: ein Klick stellt das Fenster wieder her, HideToTray blendet es aus.
/// </summary>
public sealed class WindowsTrayService : ITrayService
{
    private const uint CallbackMessage = NativeMethods.WmApp + 1;
    private const nuint SubclassId = 1;

    private Microsoft.UI.Xaml.Window? _window;
    private NativeMethods.SubclassProc? _subclassProc;
    private NativeMethods.NotifyIconData _data;
    private bool _iconAdded;

    public void Initialize(Microsoft.UI.Xaml.Window window)
    {
        ArgumentNullException.ThrowIfNull(window);
        if (_window is not null)
        {
            return;
        }

        _window = window;
        var handle = NativeMethods.GetHandle(window);
        _subclassProc = OnWindowMessage; // Delegat lebt so lange wie der Dienst
        NativeMethods.SetWindowSubclass(handle, _subclassProc, SubclassId, 0);

        _data = new NativeMethods.NotifyIconData
        {
            Size = (uint)Marshal.SizeOf<NativeMethods.NotifyIconData>(),
            Window = handle,
            Id = 1,
            Flags = NativeMethods.NifMessage | NativeMethods.NifIcon | NativeMethods.NifTip,
            CallbackMessage = CallbackMessage,
            Icon = NativeMethods.LoadIconW(0, NativeMethods.IdiApplication),
            Tip = UiTexts.TrayTooltip,
            Info = string.Empty,
            InfoTitle = string.Empty,
        };
        // If NIM_ADD fails, _iconAdded stays false, and both the balloon and the NIM_DELETE in
        // Dispose are skipped.
        _iconAdded = NativeMethods.Shell_NotifyIconW(NativeMethods.NimAdd, ref _data);
    }

    public void Activate()
    {
        if (_window is null)
        {
            return;
        }

        _window.Activate();
        NativeMethods.SetForegroundWindow(NativeMethods.GetHandle(_window));
    }

    public void HideToTray(bool showBalloon)
    {
        _window?.AppWindow.Hide();
        if (showBalloon && _iconAdded)
        {
            // This is a copy, since the struct is a value type: only the copy gets NIF_INFO and
            // the balloon texts, while _data keeps the flags it was added with for Dispose.
            var balloon = _data;
            balloon.Flags = NativeMethods.NifInfo;
            balloon.InfoTitle = UiTexts.TrayBalloonTitle;
            balloon.Info = UiTexts.TrayBalloonText;
            balloon.InfoFlags = NativeMethods.NiifInfo;
            NativeMethods.Shell_NotifyIconW(NativeMethods.NimModify, ref balloon);
        }
    }

    public void RestoreFromTray()
    {
        _window?.AppWindow.Show();
        Activate();
    }

    public void Dispose()
    {
        if (_iconAdded)
        {
            NativeMethods.Shell_NotifyIconW(NativeMethods.NimDelete, ref _data);
            // Reset so that a second Dispose sends no further delete.
            _iconAdded = false;
        }
    }

    private nint OnWindowMessage(nint hWnd, uint message, nint wParam, nint lParam, nuint idSubclass, nuint refData)
    {
        // This class sets no notify-icon version, so the shell passes the mouse message itself in
        // lParam, and a left-button release on the icon restores the window. Returning 0 marks the
        // message as handled.
        if (message == CallbackMessage && (uint)lParam == NativeMethods.WmLButtonUp)
        {
            RestoreFromTray();
            return 0;
        }

        return NativeMethods.DefSubclassProc(hWnd, message, wParam, lParam);
    }
}
