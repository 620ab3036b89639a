namespace WinPrivacyManager.Application.Monitoring;

/// <summary>
/// Wird ausgelöst, wenn eine Prüfung der bevorzugten Tweaks mit einer Ausnahme
/// fehlgeschlagen ist.
/// </summary>
/// <remarks>
/// Laufzeitfehler beim Auswerten entstehen im Überwachungstimer und dürfen die
/// Anwendung nicht beenden; sie gehen deshalb als Ereignis nach außen.
/// </remarks>
public sealed class MonitorCheckFailedEventArgs : EventArgs
{
    /// <param name="exception">Die aufgetretene Ausnahme.</param>
    public MonitorCheckFailedEventArgs(Exception exception)
    {
        // Rejecting null here guarantees that every handler of a failed check receives a non-null
        // Exception to inspect.
        Exception = exception ?? throw new ArgumentNullException(nameof(exception));
    }

    /// <summary>Die aufgetretene Ausnahme.</summary>
    public Exception Exception { get; }
}
