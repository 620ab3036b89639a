namespace WinPrivacyManager.Application.Licensing;

public enum StartupLicenseKind
{
    Valid,

    ValidOfflineGrace,

    ActivationRequired,

    DiscountAndActivationRequired,

    NotConfigured
}
