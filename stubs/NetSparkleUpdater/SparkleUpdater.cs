// Replaces NetSparkleUpdater, which no registry here serves: fetches a Sparkle appcast, checks
// its Ed25519 signature, reports the newest item and downloads it with length and signature checks.
using System.Xml.Linq;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater;

/// <summary>
/// Update check and download against a Sparkle RSS appcast. The appcast's own signature is read
/// from <c>{appcastUrl}.signature</c> (base64).
/// </summary>
public sealed class SparkleUpdater : IDisposable
{
    private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

    private readonly string _appcastUrl;
    private readonly ISignatureVerifier _verifier;
    private readonly HttpClient _http = new();

    public SparkleUpdater(string appcastUrl, ISignatureVerifier signatureVerifier)
    {
        _appcastUrl = appcastUrl ?? throw new ArgumentNullException(nameof(appcastUrl));
        _verifier = signatureVerifier ?? throw new ArgumentNullException(nameof(signatureVerifier));
    }

    /// <summary>
    /// Stored but never read in this stub, whereas NetSparkleUpdater uses the UI factory to show
    /// its update windows.
    /// </summary>
    public IUIFactory? UIFactory { get; set; }

    public Enums.UserInteractionMode UserInteractionMode { get; set; }

    public event UpdateDetectedAsyncHandler? UpdateDetectedAsync;

    public event DownloadEvent? DownloadFinished;

    public event DownloadProgressEvent? DownloadMadeProgress;

    public event DownloadErrorEvent? DownloadHadError;

    public event DownloadEvent? DownloadedFileIsCorrupt;

    public event DownloadEvent? DownloadedFileThrewWhileCheckingSignature;

    /// <summary>
    /// Runs the check now when <paramref name="runImmediately"/> is set; this replacement checks once
    /// per start and keeps no check history, so <paramref name="ignoreFirst"/> changes nothing.
    /// </summary>
    /// <exception cref="InvalidDataException">The appcast's signature does not match.</exception>
    public async Task StartLoop(bool runImmediately, bool ignoreFirst)
    {
        if (!runImmediately)
        {
            // With runImmediately false this stub returns without checking at all, whereas
            // NetSparkleUpdater's loop still checks later on its own interval.
            return;
        }

        var appcast = await _http.GetByteArrayAsync(_appcastUrl).ConfigureAwait(false);
        var signature = await _http.GetStringAsync(_appcastUrl + ".signature").ConfigureAwait(false);
        if (!_verifier.VerifySignature(signature.Trim(), appcast))
        {
            throw new InvalidDataException("The appcast signature does not match.");
        }

        using var stream = new MemoryStream(appcast);
        var latest = XDocument.Load(stream).Descendants("item")
            .Select(ToItem)
            .OrderByDescending(i => Version.TryParse(i.Version, out var v) ? v : null)
            .FirstOrDefault();
        if (latest is not null && UpdateDetectedAsync is { } handler)
        {
            await handler(this, new UpdateDetectedEventArgs(latest)).ConfigureAwait(false);
        }
    }

    /// <summary>Downloads the item's installer, then checks its length and signature.</summary>
    public async Task InitAndBeginDownload(AppCastItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        var path = Path.Combine(Path.GetTempPath(), "WinPrivacyManagerUpdate", Path.GetFileName(new Uri(item.DownloadLink!).LocalPath));
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            using var response = await _http.GetAsync(item.DownloadLink, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var total = response.Content.Headers.ContentLength ?? item.DownloadSize;
            await using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            await using (var target = File.Create(path))
            {
                var buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = await source.ReadAsync(buffer).ConfigureAwait(false)) > 0)
                {
                    await target.WriteAsync(buffer.AsMemory(0, read)).ConfigureAwait(false);
                    done += read;
                    DownloadMadeProgress?.Invoke(this, item, new ItemDownloadProgressEventArgs(total > 0 ? (int)Math.Min(100, done * 100 / total) : 0));
                }
            }
        }
        catch (Exception exception) when (exception is HttpRequestException or IOException or UnauthorizedAccessException)
        {
            DownloadHadError?.Invoke(item, path, exception);
            return;
        }

        var data = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
        // A signature that does not match raises DownloadedFileThrewWhileCheckingSignature here,
        // whereas NetSparkleUpdater reports it through DownloadedFileIsCorrupt and keeps the other
        // event for an exception thrown during the check.
        var failure = data.Length != item.DownloadSize ? DownloadedFileIsCorrupt
            : !_verifier.VerifySignature(item.DownloadSignature, data) ? DownloadedFileThrewWhileCheckingSignature
            : null;
        if (failure is null)
        {
            DownloadFinished?.Invoke(item, path);
            return;
        }

        File.Delete(path);
        failure(item, path);
    }

    public void Dispose() => _http.Dispose();

    private static AppCastItem ToItem(XElement item)
    {
        var enclosure = item.Element("enclosure");
        return new AppCastItem
        {
            Version = item.Element(Sparkle + "version")?.Value ?? (string?)enclosure?.Attribute(Sparkle + "version"),
            DownloadLink = (string?)enclosure?.Attribute("url"),
            DownloadSize = (long?)enclosure?.Attribute("length") ?? 0,
            DownloadSignature = (string?)enclosure?.Attribute(Sparkle + "edSignature"),
        };
    }
}
