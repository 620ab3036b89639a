using System.Diagnostics;
using WinPrivacyManager.Application.Updates;

namespace WinPrivacyManager.Infrastructure.Updates;

/// <summary>
/// Startet den heruntergeladenen Installer mit den Argumenten aus
/// <see cref="UpdateFeedConfiguration.InstallerArguments"/> und beendet die App.
/// </summary>
public sealed class ProcessUpdateInstallerLauncher : IUpdateInstallerLauncher
{
    public void LaunchAndExit(string installerPath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(installerPath);

        // Shell execution lets Windows show an elevation prompt if the installer requires
        // administrator rights.
        var startInfo = new ProcessStartInfo(installerPath)
        {
            UseShellExecute = true
        };
        foreach (var argument in UpdateFeedConfiguration.InstallerArguments)
        {
            startInfo.ArgumentList.Add(argument);
        }

        using var process = Process.Start(startInfo);
        // Exits without waiting for the installer, which keeps running on its own.
        Environment.Exit(0);
    }
}
