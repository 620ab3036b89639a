/*
 * Once Start is called, listens to the background monitor's deviation and failure events. A
 * deviation is turned into a yes/no prompt on the main thread. On yes, the window is restored from
 * the tray, the settings section is opened and change checking is switched on in the stored
 * preferences. Check failures only go to the error reporter. Two flags keep the handlers from
 * being attached twice and keep the prompt from stacking.
 */
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Monitoring;
using WinPrivacyManager.Domain.Preferences;
using WinPrivacyManager.UI.Localization;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Verbindet die Ueberwachung im Hintergrund (<see cref="PreferredTweaksMonitor"/>) mit der Oberflaeche:
/// Abweichung -> Dialog -> Ja = Fenster wiederherstellen, Einstellungen oeffnen und Aenderungspruefung einschalten.
/// </summary>
public sealed class MonitorAlertService(
    PreferredTweaksMonitor monitor,
    IUserDialogs dialogs,
    IPageNavigator navigator,
    ITrayService tray,
    IMonitoringPreferenceStore preferences,
    IErrorReporter errorReporter) {
    private readonly PreferredTweaksMonitor _monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
    private readonly IUserDialogs _dialogs = dialogs ?? throw new ArgumentNullException(nameof(dialogs));
    private readonly IPageNavigator _navigator = navigator ?? throw new ArgumentNullException(nameof(navigator));
    private readonly ITrayService _tray = tray ?? throw new ArgumentNullException(nameof(tray));
    private readonly IMonitoringPreferenceStore _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
    private readonly IErrorReporter _errorReporter = errorReporter ?? throw new ArgumentNullException(nameof(errorReporter));
    /// <summary>
    /// Set by the first Start, so a later call does not attach the handlers again, which would run
    /// each handler twice per event.
    /// </summary>
    private bool _started;
    /// <summary>
    /// True while a prompt is open. It is only read and written inside the main-thread callback, so
    /// no lock guards it.
    /// </summary>
    private bool _dialogOpen;

    public void Start() {
        if (_started) {
            return;
        }

        _started = true;
        _monitor.DeviationsDetected += OnDeviationsDetected;
        _monitor.CheckFailed += OnCheckFailed;
    }

    /// <summary>
    /// The handler is moved onto the main thread because dialogs and navigation need it. The event
    /// args are not used.
    /// </summary>
    private void OnDeviationsDetected(object? sender, DeviationsDetectedEventArgs e) =>
        MainThread.BeginInvokeOnMainThread(async () => await HandleDeviationsAsync().ConfigureAwait(true));

    private void OnCheckFailed(object? sender, MonitorCheckFailedEventArgs e) =>
        _errorReporter.Report(e.Exception, "Ueberwachungsdienst");

    private async Task HandleDeviationsAsync() {
        // A deviation reported while the prompt is still open is dropped, not queued, so a burst
        // of detections yields a single dialog.
        if (_dialogOpen) {
            return;
        }

        _dialogOpen = true;
        try {
            if (_dialogs.AskYesNo(UiTexts.MonitorDeviationTitle, UiTexts.MonitorDeviationText)) {
                _tray.RestoreFromTray();
                await _navigator.GoToSectionAsync(AppRoutes.Settings).ConfigureAwait(true);
                // Runs only after navigation succeeds. If navigation throws, the preference stays
                // unchanged and the error is reported instead.
                _preferences.SetCheckChanges(true);
            }
        } catch (Exception ex) {
            System.Diagnostics.Trace.WriteLine($"[MonitorAlertService] Warnung fehlgeschlagen: {ex.Message}");
            _errorReporter.Report(ex, "Ueberwachungsdienst/Warnung");
        } finally {
            // Reset in finally so a failed prompt or navigation does not suppress every later
            // warning.
            _dialogOpen = false;
        }
    }
}
