namespace WinPrivacyManager.Application.Updates;

/// <summary>
/// Orchestrates the silent update check: checks for a newer version, downloads it in the background,
/// and raises <see cref="UpdateReadyToInstall"/> once the installer is on disk so the UI can warn the
/// user before it is launched.
/// </summary>
public sealed class AutoUpdateService : IAutoUpdateService, IDisposable
{
	private readonly IUpdateEngine _engine;
	private readonly IUpdateInstallerLauncher _launcher;
	private readonly IAppVersionProvider _versions;
	private readonly IUpdateLog _log;
	private readonly UpdateOptions _options;
	private int _started;

	/// <param name="engine">Check and download engine.</param>
	/// <param name="launcher">Launches the downloaded installer and exits.</param>
	/// <param name="versions">Provides the installed (assembly) version for the update policy.</param>
	/// <param name="log">Writes update results into the local update log.</param>
	/// <param name="options">Update policy options: when checks are disabled, nothing is checked.</param>
	public AutoUpdateService(IUpdateEngine engine, IUpdateInstallerLauncher launcher,
		IAppVersionProvider versions, IUpdateLog log, UpdateOptions options)
	{
		_engine = engine ?? throw new ArgumentNullException(nameof(engine));
		_launcher = launcher ?? throw new ArgumentNullException(nameof(launcher));
		_versions = versions ?? throw new ArgumentNullException(nameof(versions));
		_log = log ?? throw new ArgumentNullException(nameof(log));
		_options = options ?? throw new ArgumentNullException(nameof(options));

		// Progress is re-raised with this service as sender, so subscribers never see the engine.
		_engine.DownloadProgressChanged += (_, percent) => DownloadProgressChanged?.Invoke(this, percent);
		_engine.DownloadCompleted += OnDownloadCompleted;
		// Engine failures are only logged; nothing is rethrown to the caller or the UI.
		_engine.Failed += (_, failure) => _log.Error("Update fehlgeschlagen: " + failure.Description, failure.Exception);
	}

	/// <inheritdoc />
	public event EventHandler<int>? DownloadProgressChanged;

	/// <inheritdoc />
	public event EventHandler<string>? UpdateReadyToInstall;

	/// <inheritdoc />
	public void Start()
	{
		if (!_options.CheckEnabled)
		{
			_log.Info("Update-Check uebersprungen (Debug-Build).");
			return;
		}

		// The flag is set atomically, so only the first Start runs a check and any later or
		// concurrent call returns here. A disabled check returns before this, leaving the flag
		// unset.
		if (Interlocked.Exchange(ref _started, 1) != 0)
		{
			return;
		}

		// Background job: never blocks the UI, every error is caught
		// and written to the local log instead of being rethrown.
		_ = RunCheckSafelyAsync();
	}

	/// <summary>Runs one check and logs the outcome; swallows everything so the UI thread stays untouched.</summary>
	internal async Task RunCheckSafelyAsync()
	{
		try
		{
			_log.Info("Update-Check gestartet.");
			// No cancellation is passed, so once started the check runs to completion; the engine
			// calls ShouldDownload with the offered version to decide on the download.
			await _engine.CheckAsync(ShouldDownload, CancellationToken.None).ConfigureAwait(false);
			_log.Info("Update-Check beendet.");
		}
		catch (Exception exception)
		{
			_log.Error("Update-Check fehlgeschlagen.", exception);
		}
	}

	private bool ShouldDownload(string offeredVersion)
	{
		var decision = UpdatePolicy.Evaluate(offeredVersion, _versions.Current);
		switch (decision)
		{
			case UpdateDecision.Install:
				_log.Info("Neue Version " + offeredVersion + " erkannt, Download startet.");
				return true;
			case UpdateDecision.MajorVersionBlocked:
				_log.Info("Version " + offeredVersion + " ist eine neue Hauptversion und braucht eine manuelle Installation mit neuem Key, kein Download.");
				return false;
			case UpdateDecision.Unknown:
				_log.Error($"Version {offeredVersion} oder installierte Version ({_versions.Current}) nicht auswertbar, kein Download.", null);
				return false;
			// Any decision other than the three above, including an offered version that is not
			// newer, skips the download.
			default:
				_log.Info("Version " + offeredVersion + " ist nicht neuer als die installierte, kein Download.");
				return false;
		}
	}

	private void OnDownloadCompleted(object? sender, DownloadedUpdate update)
	{
		// Re-check against the version at installation time, not the one observed at download start.
		if (UpdatePolicy.Evaluate(update.Version, _versions.Current) != UpdateDecision.Install)
		{
			_log.Info("Update " + update.Version + " heruntergeladen, aber nicht mehr installierbar, Installation abgebrochen.");
			return;
		}

		// A subscriber to UpdateReadyToInstall that throws lands in this catch, so the installer
		// is then never launched and the failure is only logged.
		try
		{
			_log.Info("Update " + update.Version + " heruntergeladen, Installation wird gestartet.");
			UpdateReadyToInstall?.Invoke(this, update.Version); // UI must warn before launching
			_launcher.LaunchAndExit(update.InstallerPath);
		}
		catch (Exception exception)
		{
			_log.Error("Installer-Start fehlgeschlagen.", exception);
		}
	}

	/// <inheritdoc />
	public void Dispose() => _engine.Dispose();
}
