namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Outcome of a server-side license validation call.
/// </summary>
/// <param name="IsValid">True when the license is valid and usable.</param>
/// <param name="IsActivated">True when the license is activated.</param>
/// <param name="Status">The status reported by the server (or derived locally).</param>
/// <param name="LicenseType">The license type as reported by the server, when present.</param>
/// <param name="ExpiresAtUtc">Server-reported expiry, when applicable.</param>
public sealed record LicenseValidationResult(
    bool IsValid,
    bool IsActivated,
    LicenseStatus Status,
    string? LicenseType,
    DateTimeOffset? ExpiresAtUtc);
