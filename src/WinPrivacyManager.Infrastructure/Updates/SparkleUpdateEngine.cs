/*
 * Wraps a NetSparkle updater that has no library UI and checks Ed25519 signatures strictly. It
 * forwards the updater's download events as this engine's progress, completion and failure events.
 * CheckAsync stores the caller's consent callback and cancellation token in fields and then starts
 * the loop. The UpdateDetectedAsync handler reads those fields to decide whether to download. A
 * later CheckAsync call replaces both fields for any detection still pending.
 */
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using WinPrivacyManager.Application.Updates;

namespace WinPrivacyManager.Infrastructure.Updates;

/// <summary>
/// <see cref="IUpdateEngine"/>-Implementierung auf Basis von NetSparkle: haelt den
/// Feed und den Ed25519-Verifizierer (<c>SecurityMode.Strict</c> + Public-Key).
/// Den oberflaechenlosen Lauf fuehrt <see cref="AutoUpdateService"/>.
/// </summary>
public sealed class SparkleUpdateEngine : IUpdateEngine, IDisposable
{
    private readonly SparkleUpdater _sparkle;
    /// <summary>
    /// Rejects every offer by default, so a detection before CheckAsync never starts a download.
    /// </summary>
    private Func<string, bool> _shouldDownload = static _ => false;
    /// <summary>
    /// Defaults to a token that is never cancelled.
    /// </summary>
    private CancellationToken _cancellationToken;

    /// <summary>
    /// Baut den produktiven Feed aus der laufenden Produktversion (→
    /// <see cref="UpdateFeedConfiguration.GetAppcastUrl"/>).
    /// </summary>
    public SparkleUpdateEngine(IAppVersionProvider versionProvider)
        : this(
            UpdateFeedConfiguration.GetAppcastUrl(versionProvider.Current?.Major ?? 0),
            UpdateFeedConfiguration.Ed25519PublicKey)
    {
    }

    /// <summary>
    /// The public constructor passes the major-version feed: major 3 gives .../v3/appcast.xml, and
    /// a null version gives v0.
    /// </summary>
    internal SparkleUpdateEngine(string appcastUrl, string publicKey)
    {
        // With DownloadNoInstall, the library downloads but does not install anything itself.
        _sparkle = new SparkleUpdater(
            appcastUrl,
            new Ed25519Checker(SecurityMode.Strict, publicKey))
        {
            UIFactory = null,
            UserInteractionMode = UserInteractionMode.DownloadNoInstall
        };

        _sparkle.UpdateDetectedAsync += async (_, args) =>
        {
            // Keine Standard-UI der Lib: heruntergeladen wird nur, wenn der Aufrufer zustimmt
            // und den Check nicht abgebrochen hat.
            args.NextAction = NextUpdateAction.ProhibitUpdate;
            // A download starts only if three conditions hold: the offer has a version, the token
            // is not cancelled, and the callback returns true for that version string.
            if (args.LatestVersion?.Version is { } offered &&
                !_cancellationToken.IsCancellationRequested &&
                _shouldDownload(offered))
            {
                // Awaited, so the detection handler completes only after the download has been
                // started.
                await _sparkle.InitAndBeginDownload(args.LatestVersion).ConfigureAwait(false);
            }
        };

        // DownloadCompleted fires only when both a version and a file path exist; otherwise the
        // finished download raises no event.
        _sparkle.DownloadFinished += (item, path) =>
        {
            if (item?.Version is { } version && path is not null)
            {
                DownloadCompleted?.Invoke(this, new DownloadedUpdate(version, path));
            }
        };

        _sparkle.DownloadMadeProgress += (_, _, e) =>
            DownloadProgressChanged?.Invoke(this, e.ProgressPercentage);

        // Download errors, corrupt files and signature failures all surface as Failed; only this
        // case carries an exception.
        _sparkle.DownloadHadError += (item, _, exception) =>
            Failed?.Invoke(this, new UpdateFailure(
                $"Download von {item?.Version} fehlgeschlagen.",
                exception));

        _sparkle.DownloadedFileIsCorrupt += (item, _) =>
            Failed?.Invoke(this, new UpdateFailure(
                $"Heruntergeladene Datei fuer {item?.Version} ist beschaedigt (Groesse oder Hash stimmt nicht).",
                null));

        _sparkle.DownloadedFileThrewWhileCheckingSignature += (item, _) =>
            Failed?.Invoke(this, new UpdateFailure(
                $"Ed25519-Signaturpruefung fuer {item?.Version} fehlgeschlagen oder Datei unsigniert.",
                null));
    }

    public event EventHandler<int>? DownloadProgressChanged;
    public event EventHandler<DownloadedUpdate>? DownloadCompleted;
    public event EventHandler<UpdateFailure>? Failed;

    public async Task CheckAsync(Func<string, bool> shouldDownload, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(shouldDownload);
        // An already cancelled token throws before any state changes; later cancellation is
        // checked only in the detection handler, because the token is not passed to StartLoop.
        cancellationToken.ThrowIfCancellationRequested();
        _shouldDownload = shouldDownload;
        _cancellationToken = cancellationToken;
        await _sparkle.StartLoop(runImmediately: true, ignoreFirst: true).ConfigureAwait(false);
    }

    /// <summary>
    /// Disposes the wrapped updater; the container calls this when it disposes the singleton.
    /// </summary>
    public void Dispose() => _sparkle.Dispose();
}
