/*
 * Reports whether the current Windows identity's token is in the built-in Administrators role, and
 * disposes the identity after the check.
 */
using System.Security.Principal;

using WinPrivacyManager.Application.Startup;

namespace WinPrivacyManager.Infrastructure.Platform;

/// <summary>Auf Windows basierende Umgebungsdiagnose.</summary>
public sealed class WindowsEnvironment : IWindowsEnvironment
{
    public bool IsAdministrator()
    {
        using WindowsIdentity identity = WindowsIdentity.GetCurrent();
        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
    }
}
