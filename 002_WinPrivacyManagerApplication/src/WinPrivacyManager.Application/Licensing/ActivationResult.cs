namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Outcome of an online activation attempt.
/// </summary>
/// <param name="Kind">The indicated activation result.</param>
/// <param name="HubStatus">The status reported by the Hub, when available.</param>
/// <param name="Record">The record, when one is available.</param>
public sealed record ActivationResult(
    ActivationKind Kind,
    LicenseStatus? HubStatus,
    LicenseRecord? Record);
