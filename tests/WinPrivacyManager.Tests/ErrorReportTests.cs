/*
 * Checks the remote error-log service end to end. A reported exception is stripped of the
 * identifying strings listed in a fixed environment, written to an on-disk queue under temporary
 * paths, and sent to an in-process hub. Reports stay queued while sending cannot happen, and a
 * later flush delivers them. Attaching global exception reporting forwards unobserved task
 * exceptions into that queue until the attachment is disposed. Each test gets a fresh temp
 * directory and hub.
 */
using System.Runtime.CompilerServices;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;

namespace WinPrivacyManager.Tests;

public sealed class ErrorReportTests : IAsyncDisposable
{
    /// <summary>
    /// The third argument lists the user name, machine name and profile folder that the sanitizer
    /// must replace; the first test's exception message contains each of them.
    /// </summary>
    private static readonly ErrorReportEnvironment Environment = new("2.0.1.0", "Windows 11 on WORKSTATION7", ["jdoe", "WORKSTATION7", @"C:\Users\jdoe"]);

    private readonly TempPaths _temp = new();
    private readonly HubHost _hub = new();

    public async ValueTask DisposeAsync()
    {
        await _hub.DisposeAsync();
        _temp.Dispose();
    }

    /// <summary>
    /// Each call builds a new service over a new queue on the same paths, so the only state shared
    /// between two calls is the queue file. The second test relies on this.
    /// </summary>
    private RemoteErrorLogService Service(HttpMessageHandler handler, LicenseHubOptions? options = null) =>
        new(new ErrorLogQueue(_temp.Paths), Environment, options ?? HubHost.Options, TimeProvider.System, handler);

    [Fact]
    public async Task A_reported_exception_is_sanitized_queued_and_sent_to_the_hub()
    {
        // The message mixes the environment's strings, another user's profile path, a SID and an
        // e-mail address, then pads with 5000 characters so it must be cut to the maximum length.
        var exception = new InvalidOperationException(
            @"jdoe on WORKSTATION7 failed at C:\Users\jdoe\AppData\x.json, D:\Users\other\y, S-1-5-21-1004336348-1177238915-682003330-512, mail anna.b@firma.de " + new string('x', 5000));

        await Service(_hub.Handler).ReportAsync(exception, "Test/Context");

        var sent = Assert.Single(_hub.Inbox.Reports);
        var message = sent.GetProperty("message").GetString()!;
        // Strings from the environment list become <redacted>, while the other user's folder, the
        // SID and the address get their own markers. The context is prefixed in brackets before
        // the exception type.
        Assert.StartsWith("[Test/Context] System.InvalidOperationException: <redacted> on <redacted> failed at <redacted>\\AppData", message);
        Assert.Contains(@"D:\Users\<user>\y, <sid>, mail <email>", message);
        Assert.Equal(ErrorReportFactory.MaxMessageLength, message.Length);
        Assert.EndsWith("[gekuerzt]", message);
        Assert.DoesNotContain("WORKSTATION7", sent.GetProperty("exceptionDetails").GetString());
        // A successful send must remove the entry from the queue file.
        Assert.Empty(new ErrorLogQueue(_temp.Paths).Load());
    }

    [Fact]
    public async Task A_report_stays_queued_while_the_hub_is_unreachable_or_not_configured_and_a_later_flush_sends_it()
    {
        // The first report fails to send, and the second has a base URL but no token, so it is
        // expected to be treated as unconfigured; neither reaches the hub.
        await Service(new UnreachableHandler()).ReportAsync(new InvalidOperationException("first"));
        await Service(_hub.Handler, new LicenseHubOptions { BaseUrl = "https://hub.test" }).ReportAsync(new InvalidOperationException("second"));
        Assert.Equal(2, new ErrorLogQueue(_temp.Paths).Load().Count);
        Assert.Equal(0, _hub.Handler.Requests);

        // A flush through a working hub sends both entries in queue order and empties the file.
        await Service(_hub.Handler).FlushAsync();

        Assert.Equal(["System.InvalidOperationException: first", "System.InvalidOperationException: second"],
            _hub.Inbox.Reports.Select(r => r.GetProperty("message").GetString()));
        Assert.Empty(new ErrorLogQueue(_temp.Paths).Load());
    }

    [Fact]
    public void GlobalExceptionReporting_forwards_an_unobserved_task_exception_until_disposed()
    {
        var queue = new ErrorLogQueue(_temp.Paths);
        // Nothing can be sent through this reporter, so reported entries remain in the queue where
        // Reported can find them.
        var reporter = Service(new UnreachableHandler(), new LicenseHubOptions());
        bool Reported(string marker) => queue.Load().Any(r => r.Message.Contains(marker));

        using (GlobalExceptionReporting.Attach(reporter))
        {
            LeaveUnobserved("attached-7f3");
            Assert.True(Reported("attached-7f3"));
        }

        LeaveUnobserved("detached-7f3");
        Assert.False(Reported("detached-7f3"));
    }

    /// <summary>
    /// NoInlining keeps the faulted task referenced only inside this frame, so it becomes
    /// unreachable when the method returns and the collector can finalize it. Finalizing an
    /// unobserved faulted task raises TaskScheduler.UnobservedTaskException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Fault(string marker) => _ = Task.FromException(new InvalidOperationException(marker));

    private static void LeaveUnobserved(string marker)
    {
        Fault(marker);
        // The collection and the wait for finalizers make the event fire before the caller asserts
        // on the queue.
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
