namespace WinPrivacyManager.Application.Startup;

/// <summary>
/// Ergebnis des Programmstarts.
/// </summary>
/// <param name="ShouldRun">
/// <see langword="true"/>, wenn die Anwendung weiterlaufen soll;
/// <see langword="false"/> wenn der Start abgebrochen wurde.
/// </param>
/// <param name="ExitCode">Der Prozessexitcode bei einem Abbruch.</param>
/// <param name="StartInTray">
/// <see langword="true"/>, wenn die Anwendung nur im Tray starten soll.
/// Stammt aus dem Autostart.
/// </param>
public sealed record StartupResult(bool ShouldRun, int ExitCode, bool StartInTray)
{
    /// <summary>Startet nach bestandenen Prüfungen.</summary>
    public static StartupResult Run(bool startInTray) => new(true, 0, startInTray);

    /// <summary>Bricht den Start mit einem Exitcode ab.</summary>
    public static StartupResult Exit(int exitCode) => new(false, exitCode, false);
}
