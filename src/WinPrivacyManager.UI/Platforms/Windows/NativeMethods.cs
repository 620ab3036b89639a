/*
 * Declares the Win32 entry points and constants used by the Windows-only UI services. MessageBoxW
 * serves the dialogs, and Shell_NotifyIconW with the NOTIFYICONDATAW layout serves the tray icon.
 * SetWindowSubclass and DefSubclassProc let the services see the messages of the WinUI window
 * whose handle GetHandle returns.
 */
using System.Runtime.InteropServices;

namespace WinPrivacyManager.UI.WinUI;

/// <summary>Win32-Aufrufe der Windows-Dienste (Dialoge, Tray, Fensternachrichten).</summary>
internal static class NativeMethods
{
    public const uint MbOk = 0x0;
    public const uint MbYesNo = 0x4;
    public const uint MbIconError = 0x10;
    public const uint MbIconQuestion = 0x20;
    public const uint MbIconWarning = 0x30;
    public const uint MbIconInformation = 0x40;
    /// <summary>
    /// MessageBoxW returns 6 (IDYES) when Yes is chosen, and AskYesNo compares its result against
    /// this value.
    /// </summary>
    public const int IdYes = 6;

    public const uint NimAdd = 0x0;
    public const uint NimModify = 0x1;
    public const uint NimDelete = 0x2;
    public const uint NifMessage = 0x1;
    public const uint NifIcon = 0x2;
    public const uint NifTip = 0x4;
    public const uint NifInfo = 0x10;
    public const uint NiifInfo = 0x1;
    /// <summary>
    /// WM_APP starts the range an application may use for its own messages; the tray callback uses
    /// WM_APP + 1 so it cannot clash with system messages.
    /// </summary>
    public const uint WmApp = 0x8000;
    public const uint WmLButtonUp = 0x0202;
    /// <summary>
    /// IDI_APPLICATION: passed to LoadIconW with a null instance, it loads the stock application
    /// icon.
    /// </summary>
    public const nint IdiApplication = 32512;

    /// <summary>Fensterprozedur eines Subclassings (SetWindowSubclass).</summary>
    public delegate nint SubclassProc(nint hWnd, uint message, nint wParam, nint lParam, nuint idSubclass, nuint refData);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int MessageBoxW(nint hWnd, string text, string caption, uint type);

    [DllImport("user32.dll")]
    public static extern nint LoadIconW(nint instance, nint iconName);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetForegroundWindow(nint hWnd);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool Shell_NotifyIconW(uint message, ref NotifyIconData data);

    [DllImport("comctl32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetWindowSubclass(nint hWnd, SubclassProc subclassProc, nuint idSubclass, nuint refData);

    [DllImport("comctl32.dll")]
    public static extern nint DefSubclassProc(nint hWnd, uint message, nint wParam, nint lParam);

    /// <summary>Fensterhandle eines WinUI-Fensters.</summary>
    public static nint GetHandle(Microsoft.UI.Xaml.Window window) => WinRT.Interop.WindowNative.GetWindowHandle(window);

    /// <summary>NOTIFYICONDATAW.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NotifyIconData
    {
        /// <summary>
        /// Field order and the fixed string lengths of 128, 256 and 64 characters must match
        /// NOTIFYICONDATAW, because the shell reads the struct by offset. Size is set from
        /// Marshal.SizeOf so the shell knows which layout it was given.
        /// </summary>
        public uint Size;
        public nint Window;
        public uint Id;
        public uint Flags;
        public uint CallbackMessage;
        public nint Icon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Tip;
        public uint State;
        public uint StateMask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Info;
        /// <summary>
        /// This is a union in the native struct: it holds either the balloon timeout or, with
        /// NIM_SETVERSION, the version.
        /// </summary>
        public uint TimeoutOrVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string InfoTitle;
        public uint InfoFlags;
        public Guid Item;
        public nint BalloonIcon;
    }
}
