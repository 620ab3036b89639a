namespace WinPrivacyManager.Application.Licensing;

/// <summary>Persisted state of the single local license.</summary>
public sealed record LicenseRecord(
    string Serial,
    string LicenseType,
    DateTimeOffset? ExpiresAtUtc,
    DateTimeOffset? LastSuccessfulValidationAt,
    bool ValidationRevoked);
