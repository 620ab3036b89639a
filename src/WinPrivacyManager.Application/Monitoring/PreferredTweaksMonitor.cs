using System.Collections.Generic;
using System.Threading;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Domain.Preferences;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application.Monitoring;

/// <summary>
/// Überwacht die bevorzugten Datenschutz-Tweaks zyklisch.
/// </summary>
/// <remarks>
/// Über dieselben abweichenden Tweaks wird nur einmal berichtet, solange sie
/// ohne Unterbrechung abweichen.
/// </remarks>
public sealed class PreferredTweaksMonitor : IDisposable
{
    /// <summary>Prüftakt.</summary>
    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(60);

    private readonly TimeProvider _timeProvider;
    private readonly TweakExecutor _executor;
    private readonly PreferredTweakService _preferred;
    private readonly IMonitoringPreferenceStore _preferences;
    private readonly WindowsVersionProvider _versionProvider;
    /// <summary>
    /// _lock guards _timer; _reportLock guards _reported, which the timer thread also touches in
    /// ShouldReport.
    /// </summary>
    private readonly Lock _lock = new();
    private readonly Lock _reportLock = new();
    private ITimer? _timer;
    private WindowsVersionInfo? _version;
    /// <summary>
    /// 1 while a tick runs; overlapping timer callbacks are skipped instead of queued.
    /// </summary>
    private int _running;

    /// <summary>
    /// Abweichende Tweaks, über die bei der letzten Prüfung schon berichtet
    /// wurde. Ohne diese Merkliste würde ein weiterhin abweichender Tweak bei
    /// jeder Prüfung erneut gemeldet.
    /// </summary>
    private HashSet<string> _reported =
        new(StringComparer.Ordinal);

    /// <param name="timeProvider">Zeitgeber.</param>
    /// <param name="executor">Tweak-Prüfung.</param>
    /// <param name="preferred">Bevorzugte Tweaks.</param>
    /// <param name="preferences">Überwachungsschalter.</param>
    /// <param name="versionProvider">Windows-Version.</param>
    public PreferredTweaksMonitor(
        TimeProvider timeProvider,
        TweakExecutor executor,
        PreferredTweakService preferred,
        IMonitoringPreferenceStore preferences,
        WindowsVersionProvider versionProvider)
    {
        _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        _executor = executor ?? throw new ArgumentNullException(nameof(executor));
        _preferred = preferred ?? throw new ArgumentNullException(nameof(preferred));
        _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
        _versionProvider = versionProvider ?? throw new ArgumentNullException(nameof(versionProvider));
    }

    /// <summary>Geänderte bevorzugte Tweaks wurden erkannt.</summary>
    public event EventHandler<DeviationsDetectedEventArgs>? DeviationsDetected;

    /// <summary>
    /// Eine Prüfung ist mit einer unbehandelten Ausnahme beendet worden.
    /// </summary>
    /// <remarks>
    /// Die Prüfung läuft im Zeitgebertakt; eine unbehandelte Ausnahme im Thread
    /// des Zeitgebers würde die gesamte Anwendung beenden.
    /// </remarks>
    public event EventHandler<MonitorCheckFailedEventArgs>? CheckFailed;

    /// <summary>Ob die zyklische Prüfung läuft.</summary>
    public bool IsRunning
    {
        get
        {
            using (_lock.EnterScope())
            {
                return _timer is not null;
            }
        }
    }

    /// <summary>Startet die zyklische Prüfung.</summary>
    public void Start()
    {
        using (_lock.EnterScope())
        {
            // A second Start keeps the running timer and does not clear the report list.
            if (_timer is not null)
            {
                return;
            }

            // Mit einer leeren Merkliste startet die Überwachung; ein Bericht gilt
            // also nur innerhalb einer zusammenhängenden Überwachungsphase.
            using (_reportLock.EnterScope())
            {
                _reported = new HashSet<string>(StringComparer.Ordinal);
            }

            // The first check runs one Interval after Start, not immediately.
            _timer = _timeProvider.CreateTimer(OnTick, state: null, Interval, Interval);
        }
    }

    /// <summary>Stoppt die zyklische Prüfung.</summary>
    public void Stop()
    {
        using (_lock.EnterScope())
        {
            // The report list is kept here; only the next Start clears it.
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>
    /// Prüft die bevorzugten Tweaks einmalig.
    /// </summary>
    /// <remarks>
    /// Ist die Überwachung abgeschaltet, wird nichts geprüft. Geprüft werden die
    /// Tweaks des Katalogs für die aktuelle Windows-Version.
    /// </remarks>
    /// <returns>Die abweichenden Tweaks.</returns>
    public IReadOnlyList<PrivacyTweak> CheckNow()
    {
        // Returns before ShouldReport, so a disabled switch leaves the report list unchanged.
        if (!_preferences.CheckChanges)
        {
            return Array.Empty<PrivacyTweak>();
        }

        // The Windows version is read once and cached for the lifetime of this monitor.
        _version ??= _versionProvider.GetVersion();
        var deviations = new List<PrivacyTweak>();
        foreach (var group in TweakCatalog.GetTree(_version))
        {
            foreach (var tweak in group.Tweaks)
            {
                if (_preferred.IsPreferred(tweak) && !_executor.IsActive(tweak))
                {
                    deviations.Add(tweak);
                }
            }
        }

        // Handlers run on the calling thread, which for ticks is the timer thread.
        if (ShouldReport(deviations))
        {
            DeviationsDetected?.Invoke(
                this,
                new DeviationsDetectedEventArgs(deviations));
        }

        return deviations;
    }

    /// <summary>
    /// Prüft, ob ein abweichender Tweak noch nicht berichtet wurde, und merkt
    /// sich die aktuellen Abweichungen.
    /// </summary>
    private bool ShouldReport(List<PrivacyTweak> deviations)
    {
        using var reportScope = _reportLock.EnterScope();
        // Reports only when some deviation is new. Previous {A,B}, now {B}: no event, list {B};
        // then {A,B}: A is new, so an event fires. An empty check clears the list, so a tweak that
        // deviates again is reported again.
        var notified = deviations.Any(t => !_reported.Contains(t.Id));
        _reported = new HashSet<string>(deviations.Select(t => t.Id), StringComparer.Ordinal);
        return notified;
    }

    private void OnTick(object? state)
    {
        // Skips this tick if the previous check is still running.
        if (Interlocked.CompareExchange(ref _running, 1, 0) != 0)
        {
            return;
        }

        try
        {
            CheckNow();
        }
        catch (Exception exception)
        {
            // An exception from a CheckFailed handler is swallowed, so it cannot end the timer
            // thread.
            try
            {
                CheckFailed?.Invoke(this, new MonitorCheckFailedEventArgs(exception));
            }
            catch (Exception)
            {
                // Ein Ereignis-Empfänger darf keinen Überwachungs-Thread beenden.
            }
        }
        finally
        {
            // Releases the re-entrancy flag even when the check throws.
            Volatile.Write(ref _running, 0);
        }
    }

    /// <summary>
    /// Beendet die Überwachung.
    /// </summary>
    /// <remarks>
    /// Der Zeitgeber wird gestoppt und freigegeben.
    /// </remarks>
    public void Dispose()
    {
        Stop();
    }
}
