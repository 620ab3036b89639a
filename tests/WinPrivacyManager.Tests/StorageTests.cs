/*
 * Tests persistence and background work around tweaks against an in-memory registry. It covers
 * applying a selection while keeping preferred ids in a JSON store, converting an old preferences
 * file, and the periodic monitor driven by a fake clock. It also covers importing settings from
 * old user.config files, the size cap of the error log queue, and that the service composition
 * resolves every registered type. All files live under a temporary directory removed on dispose.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Time.Testing;
using Microsoft.Win32;
using WindowsRegistry;
using WinPrivacyManager.Application;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Migration;
using WinPrivacyManager.Application.Monitoring;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Registry;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;
using WinPrivacyManager.Infrastructure;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Storage;

namespace WinPrivacyManager.Tests;

public sealed class StorageTests : IDisposable
{
    private readonly TempPaths _temp = new();
    private readonly InMemoryRegistry _registry = TestRegistry.WithWindows();

    public void Dispose() => _temp.Dispose();

    /// <summary>
    /// Single throws if an id is missing or appears twice, so a change in the catalogue fails these
    /// tests at once.
    /// </summary>
    private static PrivacyTweak Tweak(string id) => TweakDefinitions.All.Single(t => t.Id == id);

    [Fact]
    public void Applying_a_selection_applies_and_remembers_reverts_and_forgets_and_reports_a_failed_write()
    {
        var store = new JsonPreferredTweaksStore(_temp.Paths);
        var preferred = new PreferredTweakService(store);
        var executor = new TweakExecutor(_registry);
        // DisableTips is applied and saved first so deselecting it has something to revert. Writes
        // to the first target key of AppNotifications are denied.
        var (camera, tips, locked) = (Tweak("Camera"), Tweak("DisableTips"), Tweak("AppNotifications"));
        executor.Apply(tips);
        preferred.Save(tips);
        var failing = new FailingRegistry(_registry, locked.Targets[0].KeyPath);

        // The use case writes through the failing registry, while the checks below read the same
        // inner registry through a plain executor.
        var result = new ApplyTweaksUseCase(new TweakExecutor(failing), preferred).Execute(
            [new TweakSelection(camera, true), new TweakSelection(tips, false), new TweakSelection(locked, true)]);

        Assert.True(executor.IsActive(camera));
        Assert.False(executor.IsActive(tips));
        // A new store instance rereads the file: DisableTips was dropped, and AppNotifications is
        // saved as preferred even though its write failed.
        Assert.Equal(["Camera", "AppNotifications"], new JsonPreferredTweaksStore(_temp.Paths).GetAll());
        // There is one result item per selection, in input order, and failures are also listed
        // separately.
        Assert.Equal([TweakOperation.Applied, TweakOperation.Reverted, TweakOperation.Applied], result.Items.Select(i => i.Operation));
        Assert.Equal(locked, Assert.Single(result.Failed).Tweak);
    }

    [Fact]
    public void A_schema_1_file_is_converted_to_ids_once_with_a_backup()
    {
        var accountInfo = Tweak("AccountInfo").Targets[0];
        // Version 1 stored entries as key path, "__", value name. One entry matches the
        // AccountInfo target, one matches no tweak and must be dropped, and a bare id is kept.
        // Serialize escapes the backslashes for JSON.
        var legacy = $$"""{"Version":1,"Keys":[{{System.Text.Json.JsonSerializer.Serialize(accountInfo.KeyPath + "__" + accountInfo.ValueName)}},"HKEY_CURRENT_USER\\Nothing__Here","Camera"]}""";
        Directory.CreateDirectory(_temp.Paths.SettingsDirectory);
        File.WriteAllText(_temp.Paths.PreferredTweaksFile, legacy);

        var store = new JsonPreferredTweaksStore(_temp.Paths);

        // Conversion happens on construction. The old file is kept byte for byte as a .v1.bak
        // backup, and the rewritten file carries Version 2.
        Assert.Equal(["AccountInfo", "Camera"], store.GetAll());
        Assert.Equal(legacy, File.ReadAllText(_temp.Paths.PreferredTweaksFile + ".v1.bak"));
        Assert.Contains("\"Version\": 2", File.ReadAllText(_temp.Paths.PreferredTweaksFile));
        store.Add("Email");
        Assert.Equal(["AccountInfo", "Camera", "Email"], store.GetAll());
    }

    [Fact]
    public void The_monitor_reports_a_deviation_once_until_it_recovers_and_not_while_switched_off()
    {
        var time = new FakeTimeProvider();
        var executor = new TweakExecutor(_registry);
        var preferred = new PreferredTweakService(new JsonPreferredTweaksStore(_temp.Paths));
        var switchStore = new JsonMonitoringPreferenceStore(_temp.Paths);
        var camera = Tweak("Camera");
        executor.Apply(camera);
        preferred.Save(camera);
        // With a fake clock the monitor only checks when the test advances time.
        using var monitor = new PreferredTweaksMonitor(time, executor, preferred, switchStore, new WindowsVersionProvider(_registry));
        var reports = new List<string>();
        monitor.DeviationsDetected += (_, e) => reports.Add(string.Join(",", e.Tweaks.Select(t => t.Id)));
        monitor.Start();
        // Each tick advances exactly one interval, triggering one check.
        void Tick() => time.Advance(PreferredTweaksMonitor.Interval);

        // The first check finds no deviation. After the revert, two checks give a single report
        // because an ongoing deviation is not repeated.
        Tick();
        executor.Revert(camera);
        Tick();
        Tick();
        Assert.Equal(["Camera"], reports);

        // A check with the tweak applied again clears the deviation, so the next revert is
        // reported anew.
        executor.Apply(camera);
        Tick();
        executor.Revert(camera);
        Tick();
        Assert.Equal(["Camera", "Camera"], reports);

        // Switching off through the store affects the running monitor, and later deviations give
        // no report.
        Assert.True(switchStore.CheckChanges);
        switchStore.SetCheckChanges(false);
        executor.Apply(camera);
        Tick();
        executor.Revert(camera);
        Tick();
        Assert.Equal(2, reports.Count);
    }

    [Fact]
    public void The_legacy_migration_imports_the_newest_readable_user_config_once()
    {
        var accountInfo = Tweak("AccountInfo").Targets[0];
        var preferredStore = new JsonPreferredTweaksStore(_temp.Paths);
        var switchStore = new JsonMonitoringPreferenceStore(_temp.Paths);
        // AccountInfo is already preferred and the switch is off before migration.
        preferredStore.Add("AccountInfo");
        switchStore.SetCheckChanges(false);
        WriteUserConfig("1.0.0.0", UserConfig("Camera", "False"), DateTime.UtcNow.AddDays(-2));
        WriteUserConfig("1.1.0.0", UserConfig(accountInfo.KeyPath + "__" + accountInfo.ValueName, "True") + "<broken", DateTime.UtcNow);
        WriteUserConfig("1.0.5.0", UserConfig(accountInfo.KeyPath + "__" + accountInfo.ValueName, "True"), DateTime.UtcNow.AddDays(-1));
        var migration = new UserConfigMigration(_temp.Paths, preferredStore, switchStore, TimeProvider.System);

        var result = migration.Run();

        Assert.Equal(LegacyMigrationStatus.Migrated, result.Status);
        Assert.Equal(0, result.PreferredImported); // AccountInfo stood already
        Assert.EndsWith(Path.Combine("1.0.5.0", "user.config"), result.SourcePath);
        // The imported setting overrides the false set beforehand.
        Assert.True(switchStore.CheckChanges);
        Assert.True(File.Exists(_temp.Paths.MigrationMarkerFile));
        // The marker file stops a second import.
        Assert.Equal(LegacyMigrationStatus.AlreadyMigrated, migration.Run().Status);
    }

    [Fact]
    public void An_unreadable_user_config_is_reported_as_such()
    {
        // Truncated XML yields the unreadable status with its error, not an empty import.
        WriteUserConfig("1.0.0.0", "<configuration><userSettings>", DateTime.UtcNow);
        var migration = new UserConfigMigration(
            _temp.Paths, new JsonPreferredTweaksStore(_temp.Paths), new JsonMonitoringPreferenceStore(_temp.Paths), TimeProvider.System);

        var result = migration.Run();

        Assert.Equal(LegacyMigrationStatus.LegacyFileUnreadable, result.Status);
        Assert.NotNull(result.Error);
    }

    [Fact]
    public void The_error_log_queue_keeps_the_newest_entries()
    {
        var queue = new ErrorLogQueue(_temp.Paths);
        // Five reports beyond the cap are saved, and only the newest MaxEntries are kept. With a
        // cap of 50, for example, m5 to m54 would remain.
        var reports = Enumerable.Range(0, ErrorLogQueue.MaxEntries + 5)
            .Select(i => new ErrorReport(DateTimeOffset.UnixEpoch, "Error", "m" + i, "2.0", ""))
            .ToList();

        queue.Save(reports);

        Assert.Equal(reports[5..], queue.Load());
    }

    [Fact]
    public void AddInfrastructure_and_AddApplication_compose_and_every_service_resolves()
    {
        var services = new ServiceCollection().AddSingleton(_temp.Paths);
        services.AddInfrastructure().AddApplication();

        // ValidateOnBuild checks every constructor dependency when the provider is built, and each
        // registered service type must then resolve to a non-null instance.
        using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });

        Assert.All(services, d => Assert.NotNull(provider.GetService(d.ServiceType)));
        Assert.IsType<RemoteErrorLogService>(provider.GetRequiredService<IErrorReporter>());
    }

    private void WriteUserConfig(string version, string content, DateTime writtenUtc)
    {
        // The folder nests vendor, executable-with-hash and version folders, and each holds one
        // user.config.
        var folder = Path.Combine(_temp.Paths.LegacyConfigRoot, "Cyralin", "PrivacyManager.exe_Url_abc", version);
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "user.config");
        File.WriteAllText(file, content);
        // The write time is set explicitly so each file's age does not depend on the order of
        // writing.
        File.SetLastWriteTimeUtc(file, writtenUtc);
    }

    /// <summary>
    /// The key is escaped so it stays valid XML text inside the string element.
    /// </summary>
    private static string UserConfig(string preferredKey, string checkChanges) => $"""
        <?xml version="1.0" encoding="utf-8"?>
        <configuration>
          <userSettings>
            <Cyralin.PrivacyManager.Properties.Settings>
              <setting name="Preferred" serializeAs="Xml">
                <value><ArrayOfString><string>{System.Security.SecurityElement.Escape(preferredKey)}</string></ArrayOfString></value>
              </setting>
              <setting name="CheckChanges" serializeAs="String"><value>{checkChanges}</value></setting>
            </Cyralin.PrivacyManager.Properties.Settings>
          </userSettings>
        </configuration>
        """;

    /// <summary>Registry whose writes below one key are denied, as an ACL would.</summary>
    private sealed class FailingRegistry(IRegistryAccess inner, string deniedKey) : IRegistryAccess
    {
        public object GetValue(string keyPath, string valueName) => inner.GetValue(keyPath, valueName);

        /// <summary>
        /// Only writes to the key path matching deniedKey exactly (ignoring case) fail; reads and
        /// deletes pass through to the inner registry.
        /// </summary>
        public void SetValue(string keyPath, string valueName, object value, RegistryValueKind kind)
        {
            if (string.Equals(keyPath, deniedKey, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(keyPath);
            }

            inner.SetValue(keyPath, valueName, value, kind);
        }

        public void DeleteValue(string keyPath, string valueName) => inner.DeleteValue(keyPath, valueName);
    }
}
