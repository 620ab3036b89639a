namespace WinPrivacyManager.Application.Licensing;

public enum StartupLicenseKind
{
    Valid,                     // not revoked (hub says valid/reactivated/activated)
    ValidOfflineGrace,         // hub not reachable, last successful validation ≤ 14 days ago
    InvalidNormal,             // hub explicitly revoked, no discount offer → info dialog
    InvalidAndDiscountEligible,// hub explicitly revoked, terminal status → offer + info
    ActivationRequired,        // never successfully validated, or grace expired → activation dialog
    NotConfigured,             // no hub endpoint/key (free mode, Tier B) → the app just opens
}

/// <summary>Outcome of the license check at startup. <see cref="Record"/> is the local
/// record (validation data), <see cref="Status"/> the live hub status when one was
/// received (null on the offline path).</summary>
public sealed record StartupLicenseResult(StartupLicenseKind Kind, LicenseRecord? Record, LicenseStatus? Status = null);
