/*
 * Runs the checks before the main window opens and returns whether the app should run and how.
 * RunAsync keeps a fixed order: Windows version, administrator rights, global error hooks,
 * settings migration, license, and then monitor and updater start. A failed admin or license check
 * returns an exit result at once, so no later step runs. An unsupported Windows version only shows
 * a message. The attached error hooks live until Dispose.
 */
using System.Collections.Generic;
using System.Threading;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Migration;
using WinPrivacyManager.Application.Monitoring;
using WinPrivacyManager.Application.Updates;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application.Startup;

/// <summary>
/// Prüfung und Vorbereitung vor dem Programmstart.
/// </summary>
/// <remarks>
/// Erst passende Windows-Version, dann Administratorenrechte, dann Migration,
/// Lizenzprüfung und zuletzt der Start von Überwachung und Updateprüfung.
/// </remarks>
public sealed class StartupSequence : IDisposable
{
    /// <summary>Zieladresse des Startangebots.</summary>
    public const string DiscountOfferUrl = "https://vendor.example/privacy-manager/rabattaktion/";

    /// <summary>Exitcode ohne Administratorenrechte.</summary>
    public const int ExitCodeNotAdministrator = 1;

    /// <summary>Exitcode bei abgebrochener Lizenzaktivierung.</summary>
    public const int ExitCodeActivationCancelled = 0;

    /// <summary>Exitcode ohne konfigurierten Lizenzendpunkt.</summary>
    public const int ExitCodeLicenseNotConfigured = 1;

    private readonly WindowsVersionProvider _windowsVersion;
    private readonly IWindowsEnvironment _environment;
    private readonly IErrorReporter _errorReporter;
    private readonly ILegacySettingsMigration _migration;
    private readonly ILicenseService _licenseService;
    private readonly PreferredTweaksMonitor _monitor;
    private readonly IBrowserLauncher _browser;
    private readonly IAutoUpdateService _updates;
    private readonly IStartupUi _ui;
    private readonly StartupOptions _options;
    /// <summary>
    /// Set by the first RunAsync that passes the admin check. It is null before that and after
    /// Dispose.
    /// </summary>
    private GlobalExceptionReporting? _globalReporting;

    public StartupSequence(
        WindowsVersionProvider windowsVersion,
        IWindowsEnvironment environment,
        IErrorReporter errorReporter,
        ILegacySettingsMigration migration,
        ILicenseService licenseService,
        PreferredTweaksMonitor monitor,
        IBrowserLauncher browser,
        IStartupUi ui,
        IAutoUpdateService updates,
        StartupOptions options)
    {
        _windowsVersion = windowsVersion ?? throw new ArgumentNullException(nameof(windowsVersion));
        _environment = environment ?? throw new ArgumentNullException(nameof(environment));
        _errorReporter = errorReporter ?? throw new ArgumentNullException(nameof(errorReporter));
        _migration = migration ?? throw new ArgumentNullException(nameof(migration));
        _licenseService = licenseService ?? throw new ArgumentNullException(nameof(licenseService));
        _monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
        _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        _ui = ui ?? throw new ArgumentNullException(nameof(ui));
        _updates = updates ?? throw new ArgumentNullException(nameof(updates));
        _options = options ?? throw new ArgumentNullException(nameof(options));
    }

    /// <summary>
    /// Führt alle Startprüfungen aus.
    /// </summary>
    public async Task<StartupResult> RunAsync(
        IEnumerable<string>? commandLineArguments,
        CancellationToken cancellationToken = default)
    {
        var arguments = StartupArguments.Parse(commandLineArguments);

        // ConfigureAwait(true) resumes on the captured context, so the dialog calls that follow
        // run where RunAsync started.
        await CheckWindowsVersionAsync().ConfigureAwait(true);

        // Without administrator rights, startup ends here with exit code 1, before any hooks are
        // attached or settings migrated.
        if (!_environment.IsAdministrator())
        {
            await _ui.ShowAdministratorRequiredAsync().ConfigureAwait(true);
            return StartupResult.Exit(ExitCodeNotAdministrator);
        }

        // ??= attaches the global exception hooks only once, even if RunAsync runs again on the
        // same instance.
        _globalReporting ??= GlobalExceptionReporting.Attach(_errorReporter);
        // The flush task is discarded, not awaited, so startup doesn't wait for pending error
        // reports.
        _ = _errorReporter.FlushAsync(cancellationToken);

        // Migration runs before the license check, so it also happens when the license check later
        // stops startup.
        _migration.Run();

        if (!_options.SkipLicenseCheck)
        {
            var licenseExit = await CheckLicenseAsync(cancellationToken).ConfigureAwait(true);
            if (licenseExit is not null)
            {
                return licenseExit;
            }
        }

        // Monitoring and updates start only after every earlier check let startup continue.
        _monitor.Start();
        _updates.Start();
        return StartupResult.Run(arguments.Autostart);
    }

    /// <summary>Gibt die globalen Hooks frei.</summary>
    public void Dispose()
    {
        // Setting the field to null lets a later RunAsync attach the hooks again.
        _globalReporting?.Dispose();
        _globalReporting = null;
    }

    /// <summary>
    /// If the version can't be determined, the exception is reported and no message appears. An
    /// unsupported version shows a message but never stops startup.
    /// </summary>
    private async Task CheckWindowsVersionAsync()
    {
        bool supported;
        try
        {
            supported = _windowsVersion.IsSupportedVersion();
        }
        catch (PlatformNotSupportedException exception)
        {
            _errorReporter.Report(exception, "Startup/Windows-Version");
            return;
        }

        if (!supported)
        {
            await _ui.ShowUnsupportedWindowsAsync().ConfigureAwait(true);
        }
    }

    private async Task<StartupResult?> CheckLicenseAsync(CancellationToken cancellationToken)
    {
        var result = await _licenseService
            .CheckAtStartupAsync(cancellationToken)
            .ConfigureAwait(true);

        // Valid and grace-period licenses continue. NotConfigured exits with code 1 and shows no
        // activation dialog. A discount-eligible invalid license opens the offer page and falls
        // through. Every other kind goes straight to the activation dialog.
        switch (result.Kind)
        {
            case StartupLicenseKind.Valid:
            case StartupLicenseKind.ValidOfflineGrace:
                return null;

            case StartupLicenseKind.NotConfigured:
                await _ui.ShowLicenseNotConfiguredAsync().ConfigureAwait(true);
                return StartupResult.Exit(ExitCodeLicenseNotConfigured);

            case StartupLicenseKind.InvalidAndDiscountEligible:
                // Das Startangebot im Browser anbieten, danach kann der Anwender
                // den erworbenen Aktivierungscode eingeben.
                _browser.Open(DiscountOfferUrl);
                break;
        }

        var activated = await _ui.ShowActivationAsync().ConfigureAwait(true);
        // A cancelled activation exits with code 0, unlike the other aborts. For example, an
        // invalid license with a cancelled dialog yields ShouldRun false and ExitCode 0.
        return activated ? null : StartupResult.Exit(ExitCodeActivationCancelled);
    }
}
