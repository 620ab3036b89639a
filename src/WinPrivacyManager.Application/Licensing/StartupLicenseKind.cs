namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Only Valid and ValidOfflineGrace let the app start (see StartupLicenseResult.CanStart).
/// </summary>
public enum StartupLicenseKind
{
    Valid,

    ValidOfflineGrace,

    InvalidNormal,             // hub explicitly revoked, no discount offer → info dialog

    InvalidAndDiscountEligible,// hub explicitly revoked, terminal status → offer + info

    ActivationRequired,

    DiscountAndActivationRequired,

    NotConfigured
}
