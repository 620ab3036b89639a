namespace WinPrivacyManager.Application.Licensing;

public enum ActivationKind
{
    Success,
    Rejected,        // the hub said invalid (MAX_DEVICES_REACHED, EXPIRED, REVOKED, NOT_FOUND, …)
    Offline,         // transport / 5xx
    NotConfigured,   // no endpoint/key in settings — cannot activate
    InvalidInput,    // blank serial
}

public sealed record ActivationResult(ActivationKind Kind, LicenseStatus? Status, LicenseRecord? Record);
