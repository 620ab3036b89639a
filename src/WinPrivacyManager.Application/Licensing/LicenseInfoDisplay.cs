/*
 * Turns a License Info result into the Quick Settings display kind and an optional local expiry
 * date. NotActivated and Invalid map directly, Valid reads the record's expiry, and any other kind
 * falls back to the persistent footer derivation. Both paths convert expiry through the
 * TimeProvider's local zone.
 */
namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Quick Settings presentation for License Info.
/// </summary>
public sealed record LicenseInfoDisplay(LicenseInfoDisplayKind Kind, DateTime? ValidUntilLocal)
{
    /// <summary>
    /// Resolves the presentation from a License Info result. A valid result uses the record's
    /// <c>ExpiresAtUtc</c> directly; otherwise the persistent footer state derivation is used.
    /// </summary>
    public static LicenseInfoDisplay From(LicenseInfo info, TimeProvider timeProvider)
    {
        ArgumentNullException.ThrowIfNull(info);
        ArgumentNullException.ThrowIfNull(timeProvider);

        // Any kind besides these three is resolved from the stored record alone.
        return info.Kind switch
        {
            LicenseInfoKind.NotActivated => new LicenseInfoDisplay(LicenseInfoDisplayKind.NotActivated, null),
            LicenseInfoKind.Invalid => new LicenseInfoDisplay(LicenseInfoDisplayKind.Invalid, null),
            LicenseInfoKind.Valid => FromValidRecord(info.Record, timeProvider),
            _ => FromStoredRecord(info.Record, timeProvider)
        };
    }

    private static LicenseInfoDisplay FromValidRecord(LicenseRecord? record, TimeProvider timeProvider)
    {
        // A Valid result is not re-checked against the current time; a null record or missing
        // expiry yields plain Valid.
        if (record?.ExpiresAtUtc is { } expiry)
        {
            return new LicenseInfoDisplay(
                LicenseInfoDisplayKind.ValidUntil,
                ToLocal(expiry, timeProvider));
        }

        // No end date available.
        return new LicenseInfoDisplay(LicenseInfoDisplayKind.Valid, null);
    }

    private static LicenseInfoDisplay FromStoredRecord(LicenseRecord? record, TimeProvider timeProvider)
    {
        var footer = LicenseFooterState.From(record, timeProvider);
        // Footer derivation marks an expiry at or before now as Invalid, so ValidUntil here always
        // lies in the future.
        return footer.Kind switch
        {
            LicenseFooterKind.NotActivated => new LicenseInfoDisplay(LicenseInfoDisplayKind.NotActivated, null),
            LicenseFooterKind.Invalid => new LicenseInfoDisplay(LicenseInfoDisplayKind.Invalid, null),
            _ => footer.ValidUntilLocal is { } local
                ? new LicenseInfoDisplay(LicenseInfoDisplayKind.ValidUntil, local)
                : new LicenseInfoDisplay(LicenseInfoDisplayKind.Valid, null)
        };
    }

    /// <summary>
    /// For example, 23:30 UTC in a UTC+2 zone becomes 01:30 on the next local day.
    /// </summary>
    private static DateTime ToLocal(DateTimeOffset utc, TimeProvider timeProvider) =>
        TimeZoneInfo.ConvertTime(utc, timeProvider.LocalTimeZone).DateTime;
}
