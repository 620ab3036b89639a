using Microsoft.Win32;
using WindowsRegistry;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Registry;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Tests;

public sealed class TweakTests
{
    private const string AccountInfoKey =
        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userAccountInformation";

    private static AnalyzeTweaksUseCase Analyzer(IRegistryAccess registry) =>
        new(new WindowsVersionProvider(registry), new TweakExecutor(registry));

    [Theory]
    [InlineData(19041, 2004, "DisableBing2004", "DisableBing")]
    [InlineData(22631, 2009, "ClassicStartMenu", "DisableBing2004")]
    public void Analysis_holds_the_tweaks_of_the_build_and_counts_the_registry_state(
        int build, int releaseId, string included, string excluded)
    {
        var registry = TestRegistry.WithWindows(build, releaseId);
        registry.SetValue(AccountInfoKey, "Value", "Deny", RegistryValueKind.String);

        var analysis = Analyzer(registry).Execute();

        var ids = analysis.Tree.SelectMany(g => g.Tweaks).Select(t => t.Id).ToList();
        Assert.Contains(included, ids);
        Assert.DoesNotContain(excluded, ids);
        Assert.Equal(build >= 22000, ids.Contains("TaskbarWidgetsIcon"));
        Assert.Equal(new TweakCounts(ids.Count, 1, ids.Count - 1), analysis.Counts);
        Assert.DoesNotContain(analysis.MissingRecommended, t => t.Id == "AccountInfo");
        Assert.Contains(analysis.MissingRecommended, t => t.Id == "AppNotifications");
        Assert.All(analysis.MissingRecommended, t => Assert.True(t.IsRecommended));
        Assert.Equal($"Windows 10 Einstellungen ({releaseId})", analysis.RootTitle);
    }

    [Fact]
    public void Optimizing_activates_every_recommended_tweak_and_lists_what_ran()
    {
        var registry = TestRegistry.WithWindows();
        var executor = new TweakExecutor(registry);
        var analyzer = Analyzer(registry);
        var missing = analyzer.Execute().MissingRecommended.Select(t => t.Id).ToList();

        var result = new OptimizeTweaksUseCase(analyzer, executor).Execute();

        Assert.Equal(missing, result.Items.Select(i => i.Tweak.Id));
        Assert.All(result.Items, i => Assert.True(i.Succeeded && i.IsActiveAfter && i.Operation == TweakOperation.Applied));
        Assert.Empty(analyzer.Execute().MissingRecommended);
        Assert.True(new OptimizeTweaksUseCase(analyzer, executor).Execute().IsEmpty);
    }

    [Fact]
    public void IsActive_compares_strings_ordinally_and_numbers_as_integers()
    {
        var registry = new InMemoryRegistry();
        var executor = new TweakExecutor(registry);
        var accountInfo = Tweak("AccountInfo");
        var toasts = Tweak("AppNotifications");

        Assert.False(executor.IsActive(accountInfo));
        registry.SetValue(AccountInfoKey, "Value", "deny", RegistryValueKind.String);
        Assert.False(executor.IsActive(accountInfo));
        registry.SetValue(AccountInfoKey, "Value", "Deny", RegistryValueKind.String);
        Assert.True(executor.IsActive(accountInfo));

        var target = toasts.Targets[0];
        registry.SetValue(target.KeyPath, target.ValueName, "0", RegistryValueKind.String);
        Assert.True(executor.IsActive(toasts)); // notifications off
        registry.SetValue(target.KeyPath, target.ValueName, 1, RegistryValueKind.DWord);
        Assert.False(executor.IsActive(toasts));
    }

    [Fact]
    public void Flags_are_written_as_DWords_and_Edge_policies_under_the_Edge_policy_key()
    {
        const string EdgePolicyKey = @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Edge";
        var registry = new InMemoryRegistry();
        var executor = new TweakExecutor(registry);
        var (installedApps, wifi) = (Tweak("InstalledApps").Targets[0], Tweak("DisableWiFi").Targets[0]);

        Assert.All(new[] { "InstalledApps", "DisableWiFi", "DisableSync", "EdgeBackground" }, id => Assert.True(executor.Apply(Tweak(id))));

        Assert.Equal(0, registry.GetValue(installedApps.KeyPath, installedApps.ValueName));
        Assert.Equal(0, registry.GetValue(wifi.KeyPath, wifi.ValueName));
        Assert.Equal(1, registry.GetValue(EdgePolicyKey, "SyncDisabled"));
        Assert.Equal(0, registry.GetValue(EdgePolicyKey, "BackgroundModeEnabled"));
    }

    [Fact]
    public void Apply_writes_the_desired_values_and_Revert_follows_each_revert_mode()
    {
        var registry = new InMemoryRegistry();
        var executor = new TweakExecutor(registry);
        var setDefault = Tweak("DisableTips");
        var deleteValue = Tweak("DisableTimeline");
        var ignoreMissing = Tweak("DisableSmartScreenStore");

        Assert.True(executor.Apply(setDefault) && executor.Apply(deleteValue) && executor.Apply(ignoreMissing));
        Assert.True(executor.IsActive(setDefault) && executor.IsActive(deleteValue) && executor.IsActive(ignoreMissing));

        Assert.True(executor.Revert(setDefault));
        Assert.All(setDefault.Targets, t => Assert.Equal(0, registry.GetValue(t.KeyPath, t.ValueName)));

        Assert.True(executor.Revert(deleteValue));
        Assert.All(deleteValue.Targets, t => Assert.Null(registry.GetValue(t.KeyPath, t.ValueName)));
        Assert.False(executor.Revert(deleteValue)); // DeleteValue does not tolerate a missing value

        Assert.True(executor.Revert(ignoreMissing));
        Assert.True(executor.Revert(ignoreMissing)); // missing value tolerated
        Assert.False(new TweakExecutor(new InMemoryRegistry()).Revert(ignoreMissing)); // missing key is not
    }

    [Fact]
    public void WindowsVersionProvider_reads_the_registry_and_throws_without_a_version()
    {
        var provider = new WindowsVersionProvider(TestRegistry.WithWindows(22631, 2009));
        Assert.Equal(new WindowsVersionInfo(22631, 2009), provider.GetVersion());
        Assert.True(provider.IsSupportedVersion());

        Assert.False(new WindowsVersionProvider(TestRegistry.WithWindows(9600, 0)).IsSupportedVersion());
        Assert.Throws<PlatformNotSupportedException>(() => new WindowsVersionProvider(new InMemoryRegistry()).GetVersion());
    }

    private static PrivacyTweak Tweak(string id) => TweakDefinitions.All.Single(t => t.Id == id);
}
