/*
 * Runs StartupSequence through the app's own service registrations, replacing the registry, hub
 * options, hub transport, an optional record store and the host dialogs with test objects. The
 * tests check the exit result, the ordered list of notices the host recorded, and side effects
 * seen on disk or on the monitor. Because every dialog and browser call is appended to one list,
 * the assertions also fix the order of the start steps.
 */
using Microsoft.Extensions.DependencyInjection;
using WinPrivacyManager.Application;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Monitoring;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.Application.Updates;
using WinPrivacyManager.Domain.Registry;
using WinPrivacyManager.Infrastructure;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;

namespace WinPrivacyManager.Tests;

/// <summary>StartupSequence as MauiProgram composes it; doubles only for the hosts.</summary>
public sealed class StartupTests : IAsyncDisposable
{
    private readonly TempPaths _temp = new();
    /// <summary>
    /// The hub knows TRIAL-1 with a status that triggers the discount offer.
    /// </summary>
    private readonly HubHost _hub = new(("TRIAL-1", "TrialExpired"));
    private readonly List<string> _shown = [];
    /// <summary>
    /// The last composed provider is kept so the probe properties and DisposeAsync can reach it.
    /// </summary>
    private ServiceProvider? _provider;

    public async ValueTask DisposeAsync()
    {
        _provider?.Dispose();
        await _hub.DisposeAsync();
        _temp.Dispose();
    }

    private StartupSequence Compose(
        bool admin = true, IRegistryAccess? registry = null, ILicenseRecordStore? store = null, LicenseHubOptions? options = null)
    {
        var services = new ServiceCollection().AddSingleton(_temp.Paths);
        services.AddSingleton(new UpdateOptions(true));
        services.AddInfrastructure().AddApplication();
        // These registrations come after AddInfrastructure and AddApplication. With Microsoft's
        // container the last registration of a service type wins for single resolution, so they
        // replace the defaults.
        services.AddSingleton(registry ?? TestRegistry.WithWindows());
        services.AddSingleton(options ?? HubHost.Options);
        services.AddSingleton<ILicenseHubClient>(sp => new LicenseHubClient(
            sp.GetRequiredService<LicenseHubOptions>(), sp.GetRequiredService<IMachineIdProvider>(), _hub.Handler));
        services.AddSingleton<IErrorReporter>(sp => new RemoteErrorLogService(
            sp.GetRequiredService<ErrorLogQueue>(), sp.GetRequiredService<ErrorReportEnvironment>(),
            sp.GetRequiredService<LicenseHubOptions>(), TimeProvider.System, _hub.Handler));
        // The store is registered only when given, so otherwise the default store over the empty
        // temp paths resolves.
        if (store is not null)
        {
            services.AddSingleton(store);
        }

        // Three Host instances share one list, so calls through any of the three interfaces land
        // in a single ordered log.
        services.AddSingleton<IWindowsEnvironment>(new Host(_shown, admin));
        services.AddSingleton<IBrowserLauncher>(new Host(_shown, admin));
        services.AddSingleton(new StartupOptions(SkipLicenseCheck: false));
        services.AddSingleton<IStartupUi>(new Host(_shown, admin));
        services.AddSingleton<StartupSequence>();
        _provider = services.BuildServiceProvider();
        return _provider.GetRequiredService<StartupSequence>();
    }

    /// <summary>
    /// The migration marker file, the update log file and the monitor's running flag show which
    /// start steps ran.
    /// </summary>
    private bool Migrated => File.Exists(_temp.Paths.MigrationMarkerFile);

    private bool UpdateCheckStarted => File.Exists(Path.Combine(_temp.Paths.SettingsDirectory, "autoupdate.log"));

    private bool MonitorRunning => _provider!.GetRequiredService<PreferredTweaksMonitor>().IsRunning;

    [Fact]
    public async Task Without_admin_rights_the_start_ends_after_the_notice()
    {
        // Without admin rights the start exits right after the notice, before migration or
        // monitoring.
        var result = await Compose(admin: false).RunAsync([]);

        Assert.Equal(StartupResult.Exit(StartupSequence.ExitCodeNotAdministrator), result);
        Assert.Equal(["administrator"], _shown);
        Assert.False(Migrated || MonitorRunning);
    }

    [Fact]
    public async Task Without_a_licence_the_migration_runs_and_a_cancelled_activation_ends_the_start()
    {
        // There is no stored record, so the activation dialog is shown and cancelled. Migration
        // has already run, but monitoring and the update check have not started, which shows that
        // migration comes before the licence check and those steps come after it.
        var result = await Compose().RunAsync(["-autostart"]);

        Assert.Equal(StartupResult.Exit(StartupSequence.ExitCodeActivationCancelled), result);
        Assert.Equal(["activation"], _shown);
        Assert.True(Migrated);
        Assert.False(MonitorRunning || UpdateCheckStarted);
    }

    [Fact]
    public async Task An_unsupported_Windows_is_noted_and_the_start_goes_on()
    {
        // These version values are expected to be unsupported; the notice comes first and the
        // start still reaches activation.
        await Compose(registry: TestRegistry.WithWindows(9600, 0)).RunAsync([]);

        Assert.Equal(["unsupported", "activation"], _shown);
    }

    [Fact]
    public async Task A_missing_Windows_version_is_reported_and_the_start_goes_on()
    {
        // An empty registry has no Windows version values to read.
        var sequence = Compose(registry: new WindowsRegistry.InMemoryRegistry(), store: new MemoryRecordStore());

        await sequence.RunAsync([]);
        // The flush sends anything still queued before the inbox is checked.
        await _provider!.GetRequiredService<IErrorReporter>().FlushAsync();

        Assert.Equal(["activation"], _shown);
        // The failure is reported under its own context, and the start goes on to activation.
        Assert.Contains(_hub.Inbox.Reports, r => r.GetProperty("message").GetString()!.StartsWith("[Startup/Windows-Version] System.PlatformNotSupportedException"));
    }

    [Fact]
    public async Task A_refused_record_with_a_discount_status_opens_the_offer_before_the_activation()
    {
        var store = new MemoryRecordStore(new LicenseRecord("TRIAL-1", "Trial", null, DateTimeOffset.UtcNow.AddDays(-1), false));

        var result = await Compose(store: store).RunAsync([]);

        // The browser opens the discount page before the activation dialog, and the refused record
        // is saved as revoked.
        Assert.Equal(["browser " + StartupSequence.DiscountOfferUrl, "activation"], _shown);
        Assert.False(result.ShouldRun);
        Assert.True(store.Record!.ValidationRevoked);
    }

    [Fact]
    public async Task A_stored_record_without_a_configured_hub_ends_the_start_with_the_notice()
    {
        var store = new MemoryRecordStore(new LicenseRecord("SERIAL-1", "Standard", null, DateTimeOffset.UtcNow.AddDays(-1), false));

        // Default options leave the hub unconfigured, so a stored record ends the start with that
        // notice alone.
        var result = await Compose(store: store, options: new LicenseHubOptions()).RunAsync([]);

        Assert.Equal(StartupResult.Exit(StartupSequence.ExitCodeLicenseNotConfigured), result);
        Assert.Equal(["not configured"], _shown);
        Assert.False(MonitorRunning);
    }

    /// <summary>
    /// The argument must match exactly in lowercase; the executable name in the array is ignored,
    /// and an empty array means no autostart.
    /// </summary>
    [Theory]
    [InlineData(new[] { "app.exe", "-autostart" }, true)]
    [InlineData(new[] { "app.exe", "-AUTOSTART" }, false)]
    [InlineData(new string[0], false)]
    public void StartupArguments_know_the_autostart_argument(string[] arguments, bool autostart) =>
        Assert.Equal(autostart, StartupArguments.Parse(arguments).Autostart);

    /// <summary>The host: admin rights, the browser and the start dialogs, whose activation the user cancels.</summary>
    private sealed class Host(List<string> shown, bool admin) : IWindowsEnvironment, IBrowserLauncher, IStartupUi
    {
        public bool IsAdministrator() => admin;

        public void Open(string url) => shown.Add("browser " + url);

        public Task ShowUnsupportedWindowsAsync() => Show("unsupported");

        public Task ShowAdministratorRequiredAsync() => Show("administrator");

        public Task ShowLicenseNotConfiguredAsync() => Show("not configured");

        /// <summary>
        /// Returning false acts as the user cancelling, so any start that reaches activation ends
        /// there.
        /// </summary>
        public Task<bool> ShowActivationAsync()
        {
            shown.Add("activation");
            return Task.FromResult(false);
        }

        private Task Show(string notice)
        {
            shown.Add(notice);
            return Task.CompletedTask;
        }
    }
}
