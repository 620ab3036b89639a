namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>Local queue + hub error reporting.</summary>
public interface IErrorReporter
{
    /// <summary>Fire-and-forget wrapper around <see cref="ReportAsync"/>.</summary>
    void Report(Exception exception, string? context = null);

    /// <summary>Persists the sanitized report to the local queue and then flushes it to the
    /// hub best-effort.</summary>
    Task ReportAsync(Exception exception, string? context = null, CancellationToken cancellationToken = default);

    /// <summary>Sends queued error reports to the hub without reporting anything new.</summary>
    Task FlushAsync(CancellationToken cancellationToken = default);
}
