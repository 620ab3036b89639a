/*
 * Opens a web address with the system's default handler by passing it to the shell as the file to
 * start. Blank input, and anything that is not an absolute http or https URI, is rejected with
 * ArgumentException before anything is started.
 */
using System.Diagnostics;

using WinPrivacyManager.Application.Startup;

namespace WinPrivacyManager.Infrastructure.Platform;

/// <summary>
/// Datenbasierter URL-Aufruf ueber <c>UseShellExecute</c> ohne Befehlszeilen-Parameter und
/// ohne Shell-Verkettung.
/// </summary>
public sealed class ShellBrowserLauncher : IBrowserLauncher
{
    public void Open(string url)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(url);
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? uri)
            || uri.Scheme is not ("http" or "https"))
        {
            throw new ArgumentException("Nur absolute http(s)-Adressen sind erlaubt.", nameof(url));
        }

        using Process? process = Process.Start(
            new ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });
    }
}
