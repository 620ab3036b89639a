namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Maps a server-side license status string to a <see cref="LicenseStatus"/>.
/// </summary>
public static class LicenseStatusParser
{
    /// <summary>
    /// Parses <paramref name="value"/> case-insensitively; any unrecognized or missing value maps to
    /// <see cref="LicenseStatus.Unknown"/>.
    /// </summary>
    public static LicenseStatus Parse(string? value)
    {
        // TryParse also accepts numeric strings such as "42", which succeed even when no member
        // has that value; IsDefined sends those to Unknown.
        if (!Enum.TryParse<LicenseStatus>(value?.Trim(), ignoreCase: true, out var status)
            || !Enum.IsDefined(status))
        {
            return LicenseStatus.Unknown;
        }

        return status;
    }

    /// <summary>
    /// Whether <paramref name="status"/> should surface the discount offer.
    /// </summary>
    public static bool TriggersDiscountOffer(LicenseStatus status) =>
        status is LicenseStatus.TrialExpired or LicenseStatus.TrialExpiredWithDiscount or LicenseStatus.Blocked;
}
