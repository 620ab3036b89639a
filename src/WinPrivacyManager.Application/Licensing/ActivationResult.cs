namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Success carries a status and a record, Rejected only a status, and the other kinds neither.
/// </summary>
public enum ActivationKind
{
    Success,
    Rejected,        // the hub said invalid (MAX_DEVICES_REACHED, EXPIRED, REVOKED, NOT_FOUND, …)
    Offline,         // transport / 5xx
    NotConfigured,   // no endpoint/key in settings — cannot activate
    InvalidInput,    // blank serial
}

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
