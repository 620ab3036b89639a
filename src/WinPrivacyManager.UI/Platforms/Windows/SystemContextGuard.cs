using System.Diagnostics;
using System.Security.Principal;

namespace WinPrivacyManager.UI.WinUI;

/// <summary>
/// Die Oberflaeche laeuft nur fuer den interaktiven Benutzer: unter dem Systemkonto oder in Sitzung 0
/// endet der Prozess, bevor ein Fenster entsteht.
/// </summary>
public static class SystemContextGuard
{
    public static void EnsureRunningAsInteractiveUser()
    {
        using var identity = WindowsIdentity.GetCurrent();
        using var process = Process.GetCurrentProcess();
        // Session 0 has no interactive desktop; exit code 1 ends the process before any window
        // exists.
        if (identity.IsSystem || process.SessionId == 0)
        {
            Environment.Exit(1);
        }
    }
}
