using System.Reflection;
using WindowsRegistry;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;
using WinPrivacyManager.Infrastructure.Storage;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.Tests;

/// <summary>The view models on the real use cases, stores and the registry stand-in.</summary>
public sealed class UiTests : IAsyncDisposable
{
    private readonly TempPaths _temp = new();
    private readonly HubHost _hub = new();
    private readonly UiHost _host = new();
    private readonly InMemoryRegistry _registry = TestRegistry.WithWindows();
    private readonly RemoteErrorLogService _reporter;

    public UiTests()
    {
        _reporter = new RemoteErrorLogService(new ErrorLogQueue(_temp.Paths), new("2.0.0.0", "test", []), new LicenseHubOptions(), TimeProvider.System);
    }

    public async ValueTask DisposeAsync()
    {
        await _hub.DisposeAsync();
        _temp.Dispose();
    }

    private TweakExecutor Executor => new(_registry);

    private TweakDashboardService Dashboard(InMemoryRegistry? registry = null) =>
        new(new AnalyzeTweaksUseCase(new WindowsVersionProvider(registry ?? _registry), new TweakExecutor(registry ?? _registry)));

    private UebersichtViewModel Overview(TweakDashboardService dashboard) =>
        new(dashboard, new OptimizeTweaksUseCase(new AnalyzeTweaksUseCase(new WindowsVersionProvider(_registry), Executor), Executor), _host, _host, _reporter);

    private static PrivacyTweak Tweak(string id) => TweakDefinitions.All.Single(t => t.Id == id);

    [Fact]
    public async Task Overview_loads_the_counts_and_optimizes_the_missing_recommended_tweaks()
    {
        Executor.Apply(Tweak("Camera"));
        var dashboard = Dashboard();
        var overview = Overview(dashboard);

        await overview.LoadCommand.ExecuteAsync(null);

        var total = dashboard.Current!.States.Count;
        Assert.Equal((total, 1, total - 1), (overview.TotalCount, overview.ActiveCount, overview.MissingCount));
        Assert.True(overview.IsStatusBad);
        Assert.Equal(UiTexts.OverviewStatusBad, overview.StatusText);
        Assert.Equal(0, dashboard.TreeVersion);
        var missing = dashboard.Current.MissingRecommended;

        await overview.OptimizeCommand.ExecuteAsync(null);

        Assert.Equal(missing, _host.Results!.Select(r => r.Tweak));
        Assert.True(overview.IsStatusGood);
        Assert.Equal(1, dashboard.TreeVersion);
    }

    [Fact]
    public async Task Overview_opens_the_lists_and_the_settings_and_reports_a_failed_analysis()
    {
        Executor.Apply(Tweak("Camera"));
        var overview = Overview(Dashboard());
        await overview.LoadCommand.ExecuteAsync(null);

        await overview.ShowActiveCommand.ExecuteAsync(null);
        Assert.Equal([Tweak("Camera")], _host.ListTweaks);
        Assert.Equal(UiTexts.OverviewActiveListTitle, _host.Calls[^1]);
        await overview.ShowMissingCommand.ExecuteAsync(null);
        Assert.Equal(overview.MissingCount, _host.ListTweaks!.Count);
        await overview.ShowTotalCommand.ExecuteAsync(null);
        Assert.Equal("section einstellungen", _host.Calls[^1]);

        await Overview(Dashboard(new InMemoryRegistry())).LoadCommand.ExecuteAsync(null);
        Assert.Equal($"error {UiTexts.AppTitle}: {UiTexts.AnalysisFailed}", _host.Calls[^1]);
    }

    [Fact]
    public async Task Settings_build_the_groups_cascade_the_checkboxes_and_apply_the_selection()
    {
        var camera = Tweak("Camera");
        Executor.Apply(camera);
        var preferred = new JsonPreferredTweaksStore(_temp.Paths);
        var dashboard = Dashboard();
        var settings = new EinstellungenViewModel(dashboard, new ApplyTweaksUseCase(Executor, new PreferredTweakService(preferred)), _host, _host, _reporter);

        await settings.LoadCommand.ExecuteAsync(null);

        Assert.Equal(dashboard.Current!.Tree.Select(g => g.Name), settings.Groups.Select(g => g.Name));
        Assert.Equal("Windows 10 Einstellungen (2004)", settings.RootTitle);
        var cameraItem = settings.Groups.SelectMany(g => g.Items).Single(i => i.Tweak == camera);
        Assert.True(cameraItem.IsChecked);
        Assert.False(settings.IsRootChecked);

        settings.IsRootChecked = true;
        Assert.All(settings.Groups.SelectMany(g => g.Items), i => Assert.True(i.IsChecked));
        var group = settings.Groups.Single(g => g.Name == "Gaming");
        group.IsChecked = false;
        Assert.All(group.Items, i => Assert.False(i.IsChecked));
        cameraItem.IsChecked = false;

        await settings.ApplyCommand.ExecuteAsync(null);

        var expected = settings.GetSelections().Where(s => s.IsChecked).Select(s => s.Tweak.Id).ToList();
        Assert.Equal(expected, preferred.GetAll());
        Assert.False(Executor.IsActive(camera));
        Assert.Equal(TweakOperation.Reverted, _host.Results!.Single(r => r.Tweak == camera).Operation);
        Assert.All(_host.Results!.Where(r => expected.Contains(r.Tweak.Id)), r => Assert.True(r.IsActiveAfter));

        var groups = settings.Groups.ToList();
        await settings.AnalyzeCommand.ExecuteAsync(null);
        Assert.NotSame(groups[0], settings.Groups[0]);
        Assert.False(settings.Groups.SelectMany(g => g.Items).Single(i => i.Tweak == camera).IsChecked);
    }

    [Fact]
    public async Task The_result_page_reveals_every_row_and_marks_the_failed_ones()
    {
        var result = new ErgebnisViewModel(_host) { StepDelay = TimeSpan.Zero };
        result.Initialize(
        [
            new TweakOperationResult(Tweak("Camera"), TweakOperation.Applied, true, null, true),
            new TweakOperationResult(Tweak("Email"), TweakOperation.Applied, true, null, false),
            new TweakOperationResult(Tweak("Contacts"), TweakOperation.Applied, false, "Zugriff verweigert", true),
        ]);
        Assert.All(result.Rows, r => Assert.True(r.IsPending));

        await result.RunCommand.ExecuteAsync(null);

        Assert.Equal([ResultRowState.Ok, ResultRowState.Failed, ResultRowState.Failed], result.Rows.Select(r => r.State));
        Assert.Equal(1, result.Progress);
        Assert.True(result.IsCompleted);
    }

    [Fact]
    public void The_settings_list_shows_title_and_info_of_the_given_tweaks()
    {
        var list = new EinstellungenListeViewModel(_host);
        list.Initialize("Aktiv", [Tweak("AccountInfo")]);
        Assert.Equal([new SettingsListItem(Tweak("AccountInfo").Title, Tweak("AccountInfo").Info)], list.Items);
        Assert.False(list.IsEmpty);

        list.Initialize("Leer", []);
        Assert.True(list.IsEmpty);
    }

    [Fact]
    public async Task The_activation_page_answers_each_outcome_with_its_note()
    {
        var store = new MemoryRecordStore();
        LizenzAktivierungViewModel Page(HttpMessageHandler handler, LicenseHubOptions? options = null) => new(
            new LicenseService(new LicenseHubClient(options ?? HubHost.Options, new RegistryMachineIdProvider(_registry), handler), store, TimeProvider.System),
            store, TimeProvider.System, new LizenzFooterViewModel(store, TimeProvider.System), _host, _host, _reporter);

        var page = Page(_hub.Handler);
        await page.ActivateCommand.ExecuteAsync(null);
        Assert.Equal($"error {UiTexts.ActivationEmptyTitle}: {UiTexts.ActivationEmptyText}", _host.Calls[^1]);
        Assert.Equal(0, _hub.Handler.Requests);

        page.Serial = "SERIAL-1";
        await page.ActivateCommand.ExecuteAsync(null);
        Assert.Equal($"error {UiTexts.ActivationInvalidTitle}: {UiTexts.ActivationInvalidText}", _host.Calls[^1]);
        Assert.False(page.CanProceed);

        var offline = Page(new UnreachableHandler());
        offline.Serial = "SERIAL-1";
        await offline.ActivateCommand.ExecuteAsync(null);
        Assert.Equal($"error {UiTexts.ActivationInvalidTitle}: {UiTexts.ActivationOfflineText}", _host.Calls[^1]);

        var unconfigured = Page(_hub.Handler, new LicenseHubOptions());
        unconfigured.Serial = "SERIAL-1";
        await unconfigured.ActivateCommand.ExecuteAsync(null);
        Assert.Equal($"warning {UiTexts.AppTitle}: {UiTexts.StartupLicenseNotConfigured}", _host.Calls[^1]);
        Assert.Null(store.Record);
    }

    [Fact]
    public void Reset_clears_the_record_the_status_and_the_footer()
    {
        var store = new MemoryRecordStore(new LicenseRecord("SERIAL-1", "Standard", null, DateTimeOffset.UtcNow, false));
        var footer = new LizenzFooterViewModel(store, TimeProvider.System);
        var page = new LizenzAktivierungViewModel(
            new LicenseService(new LicenseHubClient(HubHost.Options, new RegistryMachineIdProvider(_registry), _hub.Handler), store, TimeProvider.System),
            store, TimeProvider.System, footer, _host, _host, _reporter);
        Assert.True(page.IsStatusActive);

        page.ResetCommand.Execute(null);

        Assert.Null(store.Record);
        Assert.Equal(("", false, UiTexts.ActivationStatusInactive), (page.Serial, page.IsStatusActive, page.StatusText));
        Assert.Equal(UiTexts.FooterNotActivated, footer.StatusText);
    }

    [Fact]
    public async Task The_info_page_shows_the_licence_text_and_a_visible_note_when_the_check_fails()
    {
        InfoViewModel Info(ILicenseRecordStore store, InMemoryRegistry registry) => new(
            new LicenseService(new LicenseHubClient(HubHost.Options, new RegistryMachineIdProvider(registry), _hub.Handler), store, TimeProvider.System),
            TimeProvider.System, _host, _host, new LizenzFooterViewModel(store, TimeProvider.System), _reporter);

        var none = Info(new MemoryRecordStore(), _registry);
        Assert.Equal(UiTexts.InfoLicenseChecking, none.LicenseText);
        await none.LoadCommand.ExecuteAsync(null);
        Assert.Equal(UiTexts.InfoLicenseNotActivated, none.LicenseText);

        var failing = Info(new MemoryRecordStore(new LicenseRecord("SERIAL-1", "Standard", null, null, false)), new InMemoryRegistry()); // no MachineGuid
        await failing.LoadCommand.ExecuteAsync(null);
        Assert.Equal(UiTexts.InfoLicenseUnknown, failing.LicenseText);
        Assert.Contains(new ErrorLogQueue(_temp.Paths).Load(), r => r.Message.StartsWith("[Info/Lizenz]"));
    }

    [Fact]
    public async Task The_EULA_page_shows_the_text_or_a_visible_note()
    {
        var eula = new EulaViewModel(_host, _host, _reporter);
        await eula.LoadCommand.ExecuteAsync(null);
        Assert.Equal("EULA-Text", eula.Text);

        _host.EulaFails = true;
        var failing = new EulaViewModel(_host, _host, _reporter);
        await failing.LoadCommand.ExecuteAsync(null);
        Assert.Equal(UiTexts.EulaLoadFailed, failing.Text);
    }

    [Fact]
    public async Task MauiStartupUi_forwards_the_notices_to_the_dialogs_and_the_activation_to_the_navigation()
    {
        IStartupUi ui = new MauiStartupUi(_host, _host);

        await ui.ShowUnsupportedWindowsAsync();
        await ui.ShowAdministratorRequiredAsync();
        await ui.ShowLicenseNotConfiguredAsync();
        Assert.False(await ui.ShowActivationAsync());

        Assert.Equal(
        [
            $"information {UiTexts.AppTitle}: {UiTexts.StartupUnsupportedWindows}",
            $"warning {UiTexts.AppTitle}: {UiTexts.StartupAdministratorRequired}",
            $"warning {UiTexts.AppTitle}: {UiTexts.StartupLicenseNotConfigured}",
            "activation",
        ], _host.Calls);
    }

    [Fact]
    public void Every_UI_text_has_a_German_string()
    {
        var texts = typeof(UiTexts).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(p => p.Name, p => (string)p.GetValue(null)!);

        Assert.Equal(78, texts.Count);
        Assert.All(texts, t => Assert.NotEqual(LocalizedStrings.Placeholder(t.Key), t.Value));
        Assert.Equal("Übersicht", UiTexts.NavOverview);
        Assert.Equal("[!Unbekannt!]", LocalizedStrings.Get("Unbekannt"));
        Assert.Equal("Lizenz gültig bis 31.12.2026", string.Format(AppCulture.Culture, UiTexts.FooterActiveUntil, new DateTime(2026, 12, 31)));
    }

    /// <summary>The window host: navigation, dialogs, browser and the packaged EULA.</summary>
    private sealed class UiHost : IViewNavigation, IUserDialogs, IBrowserLauncher, IEulaTextProvider
    {
        public List<string> Calls { get; } = [];

        public IReadOnlyList<PrivacyTweak>? ListTweaks { get; private set; }

        public IReadOnlyList<TweakOperationResult>? Results { get; private set; }

        public bool EulaFails { get; set; }

        public Task GoToSectionAsync(string route) => Record("section " + route);

        public Task ShowSettingsListAsync(string title, IReadOnlyList<PrivacyTweak> tweaks)
        {
            ListTweaks = tweaks;
            return Record(title);
        }

        public Task ShowResultAsync(IReadOnlyList<TweakOperationResult> items)
        {
            Results = items;
            return Record("result");
        }

        public Task ShowEulaAsync() => Record("eula");

        public async Task<bool> ShowActivationAsync()
        {
            await Record("activation");
            return false;
        }

        public Task CloseModalAsync() => Record("close");

        public void ShowInformation(string title, string message) => Record($"information {title}: {message}");

        public void ShowWarning(string title, string message) => Record($"warning {title}: {message}");

        public void ShowError(string title, string message) => Record($"error {title}: {message}");

        public bool AskYesNo(string title, string message)
        {
            Record($"ask {title}: {message}");
            return false;
        }

        public void Open(string url) => Record("browser " + url);

        public Task<string> LoadAsync() => EulaFails ? throw new FileNotFoundException("EULA.txt") : Task.FromResult("EULA-Text");

        private Task Record(string call)
        {
            Calls.Add(call);
            return Task.CompletedTask;
        }
    }
}
