using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Pages;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Fuehrt den Programmstart aus: Ueberwachung starten, Startsequenz ausfuehren, den Ladebildschirm
/// mindestens kurz zeigen, danach die Oberflaeche laden und bei Bedarf ins Tray minimieren.
/// Schlaegt der Start fehl, wird der Fehler gemeldet und das Programm beendet.
/// </summary>
public sealed class AppStartupController {
    /// <summary>
    /// Mindestdauer des Ladebildschirms auf dem Desktop, damit der Start nicht blitzhaft wirkt.
    /// </summary>
    private static readonly TimeSpan SplashMinimumDuration = TimeSpan.FromSeconds(2);
    private readonly StartupSequence _sequence;
    private readonly IServiceProvider _services;
    private readonly ITrayService _tray;
    private readonly MonitorAlertService _monitorAlerts;
    private readonly IErrorReporter _errorReporter;
    private readonly IUserDialogs _dialogs;

    public AppStartupController(
        StartupSequence sequence,
        IServiceProvider services,
        ITrayService tray,
        MonitorAlertService monitorAlerts,
        IErrorReporter errorReporter,
        IUserDialogs dialogs) {
        ArgumentNullException.ThrowIfNull(sequence);
        ArgumentNullException.ThrowIfNull(services);
        ArgumentNullException.ThrowIfNull(tray);
        ArgumentNullException.ThrowIfNull(monitorAlerts);
        ArgumentNullException.ThrowIfNull(errorReporter);
        ArgumentNullException.ThrowIfNull(dialogs);

        _sequence = sequence;
        _services = services;
        _tray = tray;
        _monitorAlerts = monitorAlerts;
        _errorReporter = errorReporter;
        _dialogs = dialogs;
    }

    /// <summary>
    /// ConfigureAwait(true) keeps continuations on the captured context, because setting
    /// window.Page and the tray calls touch the UI.
    /// </summary>
    public async Task RunAsync(Window window) {
        ArgumentNullException.ThrowIfNull(window);

        // Erst den Ladebildschirm anzeigen lassen, BEVOR die lange Startarbeit beginnt.
        await Task.Yield();

        try {
            _monitorAlerts.Start();

            // Kurze Mindestdauer einplanen, aber die eigentliche Arbeit nicht darauf warten lassen.
            var minimumSplash = Task.Delay(SplashMinimumDuration);

            var result = await _sequence.RunAsync(Environment.GetCommandLineArgs()).ConfigureAwait(true);

            // The sequence can decline to run; its exit code ends the process after the tray icon
            // is removed.
            if (!result.ShouldRun) {
                Exit(result.ExitCode);
                return;
            }

            // Bei normalem Start die Mindestdauer abwarten.
            // Beim Traystart keine Verzoegerung (direkt ins Tray minimieren).
            if (!result.StartInTray) {
                // The delay started before the sequence ran, so only the remainder is waited: a
                // 1.5 s sequence adds 0.5 s, a 3 s sequence adds nothing.
                await minimumSplash.ConfigureAwait(true);
            }

            // Jetzt erst die App-Oberflaeche laden; AppShell wird per DI geholt.
            window.Page = (Page) _services.GetService(typeof(AppShell))!;
            // The window is activated even for a tray start and is hidden right afterwards,
            // without a balloon.
            _tray.Activate();
            if (result.StartInTray) {
                _tray.HideToTray(showBalloon: false);
            }
        } catch (Exception ex) {
            System.Diagnostics.Trace.WriteLine($"[AppStartupController] Start fehlgeschlagen: {ex}");
            await _errorReporter.ReportAsync(ex, "Startup").ConfigureAwait(true);
            _dialogs.ShowWarning(UiTexts.AppTitle, UiTexts.StartupFailed);
            Exit(1);
        }
    }

    /// <summary>
    /// Environment.Exit ends the process at once, so the tray icon is deleted first.
    /// </summary>
    private void Exit(int exitCode) {
        _tray.Dispose();
        Environment.Exit(exitCode);
    }
}
