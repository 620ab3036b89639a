namespace WinPrivacyManager.Application.Licensing;

/// <summary>Persisted state of the single local license. Spec 6.10.2.</summary>
public sealed record LicenseRecord(
    string Serial,
    string LicenseType,
    DateTimeOffset? ExpiresAtUtc,
    DateTimeOffset? LastSuccessfulValidationAt,
    bool ValidationRevoked);
