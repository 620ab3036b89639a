using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.WinUI;

/// <summary>
/// Hinweis- und Bestaetigungsdialoge ueber die Win32-MessageBox, mit dem Hauptfenster als Besitzer.
/// </summary>
public sealed class Win32UserDialogs : IUserDialogs
{
    public void ShowInformation(string title, string message) => Show(title, message, NativeMethods.MbOk | NativeMethods.MbIconInformation);

    public void ShowWarning(string title, string message) => Show(title, message, NativeMethods.MbOk | NativeMethods.MbIconWarning);

    public void ShowError(string title, string message) => Show(title, message, NativeMethods.MbOk | NativeMethods.MbIconError);

    /// <summary>
    /// Any result other than IdYes counts as No.
    /// </summary>
    public bool AskYesNo(string title, string message) =>
        Show(title, message, NativeMethods.MbYesNo | NativeMethods.MbIconQuestion) == NativeMethods.IdYes;

    /// <summary>
    /// A null title or message is shown as empty text.
    /// </summary>
    private static int Show(string title, string message, uint type) =>
        NativeMethods.MessageBoxW(OwnerHandle(), message ?? string.Empty, title ?? string.Empty, type);

    /// <summary>Handle des Hauptfensters; ohne Fenster (frueh im Start) gibt es keinen Besitzer.</summary>
    private static nint OwnerHandle() =>
        Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Handler?.PlatformView is Microsoft.UI.Xaml.Window window
            ? NativeMethods.GetHandle(window)
            : 0;
}
