/*
 * Disposable update engine: CheckAsync takes a string predicate and a cancellation token, while
 * progress, completion and failure arrive as separate events.
 */
using System;

namespace WinPrivacyManager.Application.Updates;

public interface IUpdateEngine : IDisposable
{
    event EventHandler<int>? DownloadProgressChanged;

    event EventHandler<DownloadedUpdate>? DownloadCompleted;

    event EventHandler<UpdateFailure>? Failed;

    Task CheckAsync(Func<string, bool> shouldDownload, CancellationToken cancellationToken);
}
