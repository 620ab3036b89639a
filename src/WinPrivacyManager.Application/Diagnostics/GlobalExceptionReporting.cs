using System.Threading.Tasks;

namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>Attaches the non-UI global handlers
/// (AppDomain.UnhandledException, TaskScheduler.UnobservedTaskException) and forwards
/// their exceptions to the injected <see cref="IErrorReporter"/>.</summary>
public sealed class GlobalExceptionReporting : IDisposable
{
    /// <summary>Bounded wait for the hub send while the process is terminating —
    /// network stays non-blocking: a following process start flushes from the queue.</summary>
    public static readonly TimeSpan TerminatingWait = TimeSpan.FromSeconds(5);

    private readonly IErrorReporter _reporter;
    private bool _attached;

    /// <summary>
    /// Private, so Attach is the only way to get an instance and every instance starts subscribed.
    /// </summary>
    private GlobalExceptionReporting(IErrorReporter reporter)
    {
        _reporter = reporter;
    }

    /// <summary>Subscribes both global handlers; <see cref="Dispose"/> detaches them
    /// (e.g. when the application stops) so a stray late exception cannot reach a
    /// reporter object of an already ended scope.</summary>
    public static GlobalExceptionReporting Attach(IErrorReporter reporter)
    {
        ArgumentNullException.ThrowIfNull(reporter);

        var attached = new GlobalExceptionReporting(reporter);
        AppDomain.CurrentDomain.UnhandledException += attached.OnUnhandledException;
        TaskScheduler.UnobservedTaskException += attached.OnUnobservedTaskException;
        // Set only after both subscriptions succeed; Dispose checks it, so a second Dispose does
        // nothing.
        attached._attached = true;
        return attached;
    }

    public void Dispose()
    {
        if (!_attached)
        {
            return;
        }

        _attached = false;
        // Same instance and method, so these delegates compare equal to the ones added in Attach
        // and are really removed.
        AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        TaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
    }

    internal void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject need not be an Exception and can be null; it is wrapped so the reporter
        // always receives one, with "null" as the type text.
        var exception = e.ExceptionObject as Exception
                        ?? new InvalidOperationException("Nicht-Exception-Objekt ausgeloest: "
                            + (e.ExceptionObject?.GetType().FullName ?? "null"));

        // Not terminating: the process keeps running, so fire-and-forget is enough.
        if (!e.IsTerminating)
        {
            _reporter.Report(exception, "AppDomain.UnhandledException");
            return;
        }

        // Terminating: the hub send is awaited with a bounded wait so the queue write +
        // send attempt can still finish before the process dies. A following process
        // start flushes from the queue.
        try
        {
            // Wait returns false after TerminatingWait without throwing; the handler then returns
            // and termination proceeds with whatever reached the queue.
            _reporter.ReportAsync(exception, "AppDomain.UnhandledException (terminating)")
                .Wait(TerminatingWait);
        }
        catch (Exception ex) when (ex is AggregateException or ObjectDisposedException)
        {
            // A transport error was handled inside the reporter; an already disposed
            // reporter (outer service host shutdown) gets nothing more.
        }
    }

    internal void OnUnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
    {
        // GetBaseException reports the innermost cause instead of the AggregateException wrapper.
        _reporter.Report(e.Exception.GetBaseException(), "TaskScheduler.UnobservedTaskException");
        // Marking it observed after reporting keeps the runtime from escalating it when unobserved
        // task exceptions are configured to terminate the process.
        e.SetObserved();
    }
}
