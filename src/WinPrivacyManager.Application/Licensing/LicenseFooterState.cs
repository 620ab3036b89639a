namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Persistent Quick Settings footer state.
/// </summary>
/// <param name="Kind">The footer state.</param>
/// <param name="ValidUntilLocal">
/// Local calendar date derived from the record's <c>ExpiresAtUtc</c>, when present.
/// </param>
public sealed record LicenseFooterState(LicenseFooterKind Kind, DateTime? ValidUntilLocal)
{
    /// <summary>
    /// Derives the persistent footer state from the stored record and the current time.
    /// A record with <c>ExpiresAtUtc &lt;= now</c> derives <see cref="LicenseFooterKind.Invalid"/>.
    /// </summary>
    public static LicenseFooterState From(LicenseRecord? record, TimeProvider timeProvider)
    {
        ArgumentNullException.ThrowIfNull(timeProvider);

        // A blank serial counts the same as having no record.
        if (record is null || string.IsNullOrWhiteSpace(record.Serial))
        {
            return new LicenseFooterState(LicenseFooterKind.NotActivated, null);
        }

        // Converted into the TimeProvider's local zone before the offset is dropped: 23:30 UTC in
        // a UTC+2 zone becomes 01:30 on the next calendar day.
        DateTime? expiryLocal = record.ExpiresAtUtc is { } utc
            ? TimeZoneInfo.ConvertTime(utc, timeProvider.LocalTimeZone).DateTime
            : null;

        // The exact expiry instant already counts as expired.
        bool expired = record.ExpiresAtUtc is { } expiry && expiry <= timeProvider.GetUtcNow();
        // A stored revoked flag and an expired date both map to Invalid.
        bool revoked = record.ValidationRevoked || expired;

        return new LicenseFooterState(revoked ? LicenseFooterKind.Invalid : LicenseFooterKind.Active, expiryLocal);
    }
}
