/*
 * Records each reported exception as an ErrorReport in the local ErrorLogQueue, then tries to post
 * every queued report, oldest first, to the hub's error-log endpoint. ReportAsync appends under
 * _queueLock and then calls FlushAsync. FlushAsync sends one report at a time through
 * TrySendAsync, stops at the first one not accepted and removes only the reports it sent. Report
 * wraps ReportAsync for callers that cannot await. The queue file is shared state: every
 * load-modify-save runs under _queueLock, while _flushGate keeps flushes from overlapping.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;

namespace WinPrivacyManager.Infrastructure.Diagnostics;

/// <summary>
/// Fehlermeldungen: bereinigt in die lokale <see cref="ErrorLogQueue"/>, danach best effort an den
/// License-Hub. Was der Hub nicht annimmt, bleibt in der Warteschlange.
/// </summary>
public sealed class RemoteErrorLogService : IErrorReporter, IDisposable
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly ErrorLogQueue _queue;
    private readonly ErrorReportEnvironment _environment;
    private readonly LicenseHubOptions _options;
    private readonly TimeProvider _timeProvider;
    private readonly HttpClient _http;
    private readonly Lock _queueLock = new();
    /// <summary>
    /// Allows one flush at a time, so two overlapping reports cannot post the same queued entry
    /// twice.
    /// </summary>
    private readonly SemaphoreSlim _flushGate = new(1, 1);

    public RemoteErrorLogService(ErrorLogQueue queue, ErrorReportEnvironment environment, LicenseHubOptions options, TimeProvider timeProvider)
        : this(queue, environment, options, timeProvider, new SocketsHttpHandler())
    {
    }

    internal RemoteErrorLogService(
        ErrorLogQueue queue, ErrorReportEnvironment environment, LicenseHubOptions options, TimeProvider timeProvider, HttpMessageHandler handler)
    {
        _queue = queue ?? throw new ArgumentNullException(nameof(queue));
        _environment = environment ?? throw new ArgumentNullException(nameof(environment));
        _options = options ?? throw new ArgumentNullException(nameof(options));
        _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        _http = new HttpClient(handler ?? throw new ArgumentNullException(nameof(handler))) { Timeout = options.Timeout };
    }

    public void Report(Exception exception, string? context = null)
    {
        try
        {
            // Reading t.Exception in the faulted-only continuation marks the fault as observed, so
            // a failed send raises no unobserved task exception.
            _ = ReportAsync(exception, context).ContinueWith(
                static t => _ = t.Exception, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Fire-and-forget: eine Meldung darf den Aufrufer nie scheitern lassen.
        }
    }

    public async Task ReportAsync(Exception exception, string? context = null, CancellationToken cancellationToken = default)
    {
        var report = ErrorReportFactory.Create(exception, context, _environment, _timeProvider.GetUtcNow());
        lock (_queueLock)
        {
            // The report is stored before any send, so it outlasts a failed or cancelled send and
            // the next flush retries it.
            _queue.Save([.. _queue.Load(), report]);
        }

        await FlushAsync(cancellationToken).ConfigureAwait(false);
    }

    public async Task FlushAsync(CancellationToken cancellationToken = default)
    {
        // Without hub configuration, reports only accumulate in the queue.
        if (!_options.IsConfigured)
        {
            return;
        }

        await _flushGate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            var sent = new List<ErrorReport>();
            foreach (var report in _queue.Load())
            {
                if (!await TrySendAsync(report, cancellationToken).ConfigureAwait(false))
                {
                    break; // Hub nicht erreichbar oder Ablehnung: Rest bleibt fuer den naechsten Versuch.
                }

                sent.Add(report);
            }

            if (sent.Count > 0)
            {
                lock (_queueLock)
                {
                    // The queue is reloaded here instead of reusing the list from the loop, so
                    // reports appended while sending stay. For example, queue [A, B, C] with A
                    // sent, B refused and D added meanwhile leaves [B, C, D].
                    _queue.Save([.. _queue.Load().Where(r => !sent.Contains(r))]);
                }
            }
        }
        finally
        {
            _flushGate.Release();
        }
    }

    public void Dispose()
    {
        _http.Dispose();
        _flushGate.Dispose();
    }

    private async Task<bool> TrySendAsync(ErrorReport report, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, _options.ErrorLogsUri)
        {
            Content = JsonContent.Create(report, options: Json),
        };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _options.ResolveToken());
        try
        {
            // A non-2xx status, a transport error or the HttpClient timeout all count as not sent.
            // A cancellation through the caller's token propagates out of FlushAsync, and its
            // finally still releases the gate.
            using var response = await _http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode;
        }
        catch (HttpRequestException)
        {
            return false;
        }
        catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            return false;
        }
    }
}
