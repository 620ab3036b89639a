/*
 * Works out the license state from the single stored record and the hub's answer, and writes
 * updated records back through the store. The startup and info checks both load the record first
 * and stop before any hub call when the serial is blank or the hub is unconfigured. A null hub
 * answer means unreachable and is kept apart from a rejection. Startup and activation call the hub
 * with activate true, while the info check only reads. Every valid answer rewrites the record with
 * a fresh validation time, so the offline grace starts again from each success.
 */
namespace WinPrivacyManager.Application.Licensing;

/// <summary>The license state machine: startup check with the
/// 14-day offline grace, activation, info, serial reset. Pure application logic — all
/// I/O is behind <see cref="ILicenseHubClient"/> and <see cref="ILicenseRecordStore"/> and
/// time derives from <see cref="TimeProvider"/>.</summary>
public sealed class LicenseService : ILicenseService
{
    /// <summary>The offline grace derived from the last successful validation.</summary>
    public static readonly TimeSpan OfflineGracePeriod = TimeSpan.FromDays(14);

    // Small tolerance for local clock jitter in the other direction (a slightly "negative"
    // elapsed time is not a tampering signal).
    private static readonly TimeSpan ClockSkewTolerance = TimeSpan.FromDays(1);

    private readonly ILicenseHubClient _hub;
    private readonly ILicenseRecordStore _store;
    private readonly TimeProvider _time;

    public LicenseService(ILicenseHubClient hub, ILicenseRecordStore store, TimeProvider time)
    {
        _hub = hub ?? throw new ArgumentNullException(nameof(hub));
        _store = store ?? throw new ArgumentNullException(nameof(store));
        _time = time ?? throw new ArgumentNullException(nameof(time));
    }

    public async Task<StartupLicenseResult> CheckAtStartupAsync(CancellationToken cancellationToken = default)
    {
        var record = _store.Load();
        // A missing record and a blank serial both mean "never activated", and no hub call is
        // made.
        if (record is null || string.IsNullOrWhiteSpace(record.Serial))
        {
            return new StartupLicenseResult(StartupLicenseKind.ActivationRequired, null);
        }

        if (!_hub.IsConfigured)
        {
            return new StartupLicenseResult(StartupLicenseKind.NotConfigured, record);
        }

        // Startup passes activate: true, like ActivateAsync and unlike GetInfoAsync, so every
        // start with a stored serial goes through the hub's device registration path.
        var validation = await _hub.ValidateAsync(record.Serial, activate: true, cancellationToken).ConfigureAwait(false);
        if (validation is null)
        {
            // Hub not reachable (transport / 5xx): plausibility over permanent blocking.
            return IsWithinOfflineGrace(record)
                ? new StartupLicenseResult(StartupLicenseKind.ValidOfflineGrace, record)
                : new StartupLicenseResult(StartupLicenseKind.ActivationRequired, record);
        }

        if (validation.IsValid)
        {
            var refreshed = ToRecord(record.Serial, validation);
            _store.Save(refreshed);
            return new StartupLicenseResult(StartupLicenseKind.Valid, refreshed, validation.Status);
        }

        // A definitive rejection keeps the record but marks it revoked. IsWithinOfflineGrace then
        // returns false for it, so a later start while offline cannot fall back into grace.
        var revoked = record with { ValidationRevoked = true };
        _store.Save(revoked);
        var kind = LicenseStatusParser.TriggersDiscountOffer(validation.Status)
            ? StartupLicenseKind.InvalidAndDiscountEligible
            : StartupLicenseKind.InvalidNormal;
        return new StartupLicenseResult(kind, revoked, validation.Status);
    }

    public async Task<ActivationResult> ActivateAsync(string serial, CancellationToken cancellationToken = default)
    {
        // Null and whitespace-only input both become empty and are refused before any hub call.
        // The trimmed form is what gets validated and stored.
        var normalized = serial?.Trim() ?? string.Empty;
        if (normalized.Length == 0)
        {
            return new ActivationResult(ActivationKind.InvalidInput, null, null);
        }

        if (!_hub.IsConfigured)
        {
            return new ActivationResult(ActivationKind.NotConfigured, null, null);
        }

        var validation = await _hub.ValidateAsync(normalized, activate: true, cancellationToken).ConfigureAwait(false);
        if (validation is null)
        {
            return new ActivationResult(ActivationKind.Offline, null, null);
        }

        // Nothing is saved on the offline or rejected paths, so any previously stored record stays
        // unchanged.
        if (!validation.IsValid)
        {
            return new ActivationResult(ActivationKind.Rejected, validation.Status, null);
        }

        var record = ToRecord(normalized, validation);
        _store.Save(record);
        return new ActivationResult(ActivationKind.Success, validation.Status, record);
    }

    public async Task<LicenseInfo> GetInfoAsync(CancellationToken cancellationToken = default)
    {
        var record = _store.Load();
        if (record is null || string.IsNullOrWhiteSpace(record.Serial))
        {
            return new LicenseInfo(LicenseInfoKind.NotActivated, null, null);
        }

        if (!_hub.IsConfigured)
        {
            return new LicenseInfo(LicenseInfoKind.NotConfigured, record, null);
        }

        var validation = await _hub.ValidateAsync(record.Serial, activate: false, cancellationToken).ConfigureAwait(false);
        if (validation is null)
        {
            return new LicenseInfo(LicenseInfoKind.Offline, record, null);
        }

        if (validation.IsValid)
        {
            var refreshed = ToRecord(record.Serial, validation);
            _store.Save(refreshed);
            return new LicenseInfo(LicenseInfoKind.Valid, refreshed, validation.Status);
        }

        // Unlike the startup check, an invalid answer here neither sets the revoked flag nor saves
        // the record.
        return new LicenseInfo(LicenseInfoKind.Invalid, record, validation.Status);
    }

    public void ResetSerial() => _store.Clear();

    private bool IsWithinOfflineGrace(LicenseRecord record)
    {
        // Grace needs a record that was never revoked and that has at least one successful
        // validation.
        if (record.ValidationRevoked || record.LastSuccessfulValidationAt is not { } lastOk)
        {
            return false;
        }

        var now = _time.GetUtcNow();
        if (record.ExpiresAtUtc is { } expiry && expiry <= now)
        {
            return false;                      // cached validity already expired
        }

        // With the last success 10 days ago, elapsed is 10 days, which is within 14, so grace
        // holds. At 15 days it fails. A last success 2 days in the future gives -2 days, below the
        // -1 day tolerance, so grace also fails.
        var elapsed = now - lastOk;
        return elapsed >= -ClockSkewTolerance && elapsed <= OfflineGracePeriod;
    }

    /// <summary>
    /// The validation time comes from the local TimeProvider, not from the hub's response.
    /// </summary>
    private LicenseRecord ToRecord(string serial, LicenseValidationResult result)
        => new(serial, result.LicenseType, result.ExpiresAtUtc, _time.GetUtcNow(), ValidationRevoked: false);
}
