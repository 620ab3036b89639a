/*
 * Covers licensing through LicenseService, which combines a hub client, a record store and a fake
 * clock fixed at Now. The tests walk through activation, the startup check with its offline grace
 * period, info and reset. Separate checks cover footer state, info display, hub options read from
 * environment variables, and status parsing. The in-process hub is seeded with one serial and its
 * status, and the tests expect any other serial to be refused as not found. The machine id is read
 * from an in-memory registry that holds Windows values.
 */
using Microsoft.Extensions.Time.Testing;
using WindowsRegistry;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Infrastructure.Licensing;

namespace WinPrivacyManager.Tests;

public sealed class LicenseTests : IAsyncDisposable
{
    /// <summary>
    /// Fixing the clock makes validation ages and expiry comparisons exact.
    /// </summary>
    private static readonly DateTimeOffset Now = new(2026, 12, 10, 12, 0, 0, TimeSpan.Zero);

    private readonly FakeTimeProvider _time = new(Now);
    /// <summary>
    /// The seeded status is lowercase, so the discount case below also shows that statuses from the
    /// hub are parsed case-insensitively.
    /// </summary>
    private readonly HubHost _hub = new(("TRIAL-1", "trialexpired"));
    private readonly InMemoryRegistry _registry = TestRegistry.WithWindows();

    public ValueTask DisposeAsync() => _hub.DisposeAsync();

    /// <summary>
    /// Unless overridden, the client uses the hub's handler and options, and the machine id comes
    /// from the test registry.
    /// </summary>
    private LicenseService Service(ILicenseRecordStore store, HttpMessageHandler? handler = null, LicenseHubOptions? options = null) =>
        new(new LicenseHubClient(options ?? HubHost.Options, new RegistryMachineIdProvider(_registry), handler ?? _hub.Handler), store, _time);

    /// <summary>
    /// By default the record was validated one day before Now, has no expiry and is not revoked.
    /// </summary>
    private static LicenseRecord Record(string serial = "SERIAL-1", DateTimeOffset? validatedAt = null, DateTimeOffset? expires = null, bool revoked = false) =>
        new(serial, "Standard", expires, validatedAt ?? Now.AddDays(-1), revoked);

    [Fact]
    public void Options_come_from_the_environment_and_need_a_token_and_https()
    {
        // The URL has a trailing slash and the token has surrounding spaces, to test trimming and
        // how the validate path is joined.
        Dictionary<string, string?> env = new()
        {
            [LicenseHubOptions.UrlEnvironmentVariable] = "https://hub.local/",
            [LicenseHubOptions.TokenEnvironmentVariable] = " token ",
        };
        var configured = LicenseHubOptions.FromEnvironment(env.GetValueOrDefault);
        Assert.True(configured.IsConfigured);
        Assert.Equal("token", configured.ResolveToken());
        Assert.Equal(new Uri("https://hub.local/api/licenses/validate"), configured.ValidateUri);
        // ToString must not expose the token.
        Assert.DoesNotContain("token", configured.ToString());

        // Even with no variables set, a token provider is supplied.
        var embedded = LicenseHubOptions.FromEnvironment(_ => null);
        Assert.NotNull(embedded.TokenProvider);
        Assert.False(embedded.IsConfigured); // placeholder data do not decrypt

        // Plain http makes the options unconfigured even though a token is present.
        env[LicenseHubOptions.UrlEnvironmentVariable] = "http://hub.local/";
        Assert.False(LicenseHubOptions.FromEnvironment(env.GetValueOrDefault).IsConfigured);
    }

    [Fact]
    public async Task Activation_is_refused_by_the_hub_and_stores_nothing()
    {
        var paths = new TempPaths();
        var store = new DpapiLicenseRecordStore(paths.Paths);

        // The padded serial is expected to be trimmed. The hub does not know SERIAL-1 and answers
        // NotFound, and the DPAPI store must not create its file.
        var result = await Service(store).ActivateAsync(" SERIAL-1 ");

        Assert.Equal(new ActivationResult(ActivationKind.Rejected, LicenseStatus.NotFound, null), result);
        Assert.Null(store.Load());
        Assert.False(File.Exists(paths.Paths.LicenseRecordFile));
        paths.Dispose();
    }

    [Fact]
    public async Task Activation_checks_the_input_and_the_hub_connection_first()
    {
        var store = new MemoryRecordStore();

        // A blank serial is rejected before any request is made. An unreachable hub gives Offline,
        // and a base URL without a token gives NotConfigured. The store stays empty throughout.
        Assert.Equal(ActivationKind.InvalidInput, (await Service(store).ActivateAsync("  ")).Kind);
        Assert.Equal(0, _hub.Handler.Requests);
        Assert.Equal(ActivationKind.Offline, (await Service(store, new UnreachableHandler()).ActivateAsync("SERIAL-1")).Kind);
        Assert.Equal(ActivationKind.NotConfigured, (await Service(store, options: new LicenseHubOptions { BaseUrl = "https://hub.test" }).ActivateAsync("SERIAL-1")).Kind);
        Assert.Null(store.Record);
    }

    [Theory]
    [InlineData("SERIAL-1", StartupLicenseKind.InvalidNormal)]
    [InlineData("TRIAL-1", StartupLicenseKind.InvalidAndDiscountEligible)]
    public async Task A_stored_record_the_hub_refuses_is_saved_as_revoked(string serial, StartupLicenseKind expected)
    {
        // The hub refuses both serials. SERIAL-1 is unknown; TRIAL-1 has TrialExpired, which makes
        // it eligible for the discount offer.
        var store = new MemoryRecordStore(Record(serial));

        var result = await Service(store).CheckAtStartupAsync();

        Assert.Equal(expected, result.Kind);
        Assert.False(result.CanStart);
        // The refusal is persisted so that a later offline start cannot fall back on the grace
        // period.
        Assert.True(store.Record!.ValidationRevoked);
    }

    [Fact]
    public async Task The_startup_check_asks_for_activation_without_a_record_or_outside_the_offline_grace()
    {
        var offline = new UnreachableHandler();
        async Task<StartupLicenseKind> Check(LicenseRecord? record, HttpMessageHandler? handler = null) =>
            (await Service(new MemoryRecordStore(record), handler).CheckAtStartupAsync()).Kind;

        Assert.Equal(StartupLicenseKind.ActivationRequired, await Check(null));
        // With the hub unreachable only the record decides. Activation is required for a record
        // validated one minute beyond the grace period, a revoked record, a record expiring
        // exactly at Now, and a validation time three days in the future.
        Assert.Equal(StartupLicenseKind.ActivationRequired, await Check(Record(validatedAt: Now - LicenseService.OfflineGracePeriod - TimeSpan.FromMinutes(1)), offline));
        Assert.Equal(StartupLicenseKind.ActivationRequired, await Check(Record(revoked: true), offline));
        Assert.Equal(StartupLicenseKind.ActivationRequired, await Check(Record(expires: Now), offline));
        Assert.Equal(StartupLicenseKind.ActivationRequired, await Check(Record(validatedAt: Now.AddDays(3)), offline));

        // Default options and no handler give NotConfigured, even with a freshly validated record.
        var notConfigured = new LicenseService(new LicenseHubClient(new LicenseHubOptions(), new RegistryMachineIdProvider(_registry)), new MemoryRecordStore(Record()), _time);
        Assert.Equal(StartupLicenseKind.NotConfigured, (await notConfigured.CheckAtStartupAsync()).Kind);
    }

    [Fact]
    public async Task Licence_info_follows_the_record_and_the_hub_and_reset_clears_the_store()
    {
        var store = new MemoryRecordStore(Record());

        // A refusal from the hub shows as Invalid, and an unreachable hub shows as Offline.
        Assert.Equal(LicenseInfoKind.Invalid, (await Service(store).GetInfoAsync()).Kind);
        Assert.Equal(LicenseInfoKind.Offline, (await Service(store, new UnreachableHandler()).GetInfoAsync()).Kind);
        Assert.False(store.Record!.ValidationRevoked); // info does not revoke

        // After reset the store is empty and info reports NotActivated.
        Service(store).ResetSerial();

        Assert.Null(store.Record);
        Assert.Equal(LicenseInfoKind.NotActivated, (await Service(store).GetInfoAsync()).Kind);
    }

    [Fact]
    public void Footer_and_info_display_follow_the_record()
    {
        var until = Now.AddDays(30);
        // No record means NotActivated. A revoked record, or one whose expiry equals Now, means
        // Invalid. A future expiry is shown as Active with its UTC date, and no expiry as Active
        // with no date.
        Assert.Equal(new LicenseFooterState(LicenseFooterKind.NotActivated, null), LicenseFooterState.From(null, _time));
        Assert.Equal(LicenseFooterKind.Invalid, LicenseFooterState.From(Record(revoked: true), _time).Kind);
        Assert.Equal(LicenseFooterKind.Invalid, LicenseFooterState.From(Record(expires: Now), _time).Kind);
        Assert.Equal(new LicenseFooterState(LicenseFooterKind.Active, until.UtcDateTime), LicenseFooterState.From(Record(expires: until), _time));
        Assert.Equal(new LicenseFooterState(LicenseFooterKind.Active, null), LicenseFooterState.From(Record(), _time));

        // The display merges the info kind with the record. Invalid from the hub wins, Offline
        // with an expired record is Invalid, Offline with a future expiry shows ValidUntil, and
        // NotConfigured with a valid record shows Valid.
        LicenseInfoDisplay Display(LicenseInfoKind kind, LicenseRecord? record) => LicenseInfoDisplay.From(new LicenseInfo(kind, record, null), _time);
        Assert.Equal(LicenseInfoDisplayKind.NotActivated, Display(LicenseInfoKind.NotActivated, null).Kind);
        Assert.Equal(LicenseInfoDisplayKind.Invalid, Display(LicenseInfoKind.Invalid, Record()).Kind);
        Assert.Equal(LicenseInfoDisplayKind.Invalid, Display(LicenseInfoKind.Offline, Record(expires: Now)).Kind);
        Assert.Equal(new LicenseInfoDisplay(LicenseInfoDisplayKind.ValidUntil, until.UtcDateTime), Display(LicenseInfoKind.Offline, Record(expires: until)));
        Assert.Equal(LicenseInfoDisplayKind.Valid, Display(LicenseInfoKind.NotConfigured, Record()).Kind);
    }

    [Theory]
    [InlineData("TrialExpired", LicenseStatus.TrialExpired, true)]
    [InlineData(" blocked ", LicenseStatus.Blocked, true)]
    [InlineData("EXPIRED", LicenseStatus.Expired, false)]
    [InlineData("42", LicenseStatus.Unknown, false)]
    [InlineData("MAX_DEVICES_REACHED", LicenseStatus.Unknown, false)]
    [InlineData(null, LicenseStatus.Unknown, false)]
    public void Status_names_parse_case_insensitively_and_unknown_ones_give_Unknown(string? value, LicenseStatus expected, bool discount)
    {
        // Surrounding spaces are trimmed. Numeric strings and names the enum lacks give Unknown.
        // Among these cases only TrialExpired and Blocked trigger the discount offer.
        Assert.Equal(expected, LicenseStatusParser.Parse(value));
        Assert.Equal(discount, LicenseStatusParser.TriggersDiscountOffer(expected));
    }
}
