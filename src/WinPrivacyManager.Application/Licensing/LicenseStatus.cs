/*
 * Twelve license status values; Unknown is the first member, so an unset LicenseStatus reads as
 * Unknown.
 */
namespace WinPrivacyManager.Application.Licensing;

public enum LicenseStatus
{
    Unknown,

    Activated,

    Active,

    Expired,

    NotFound,

    WrongProduct,

    WrongMachine,

    NotActivated,

    VersionNotLicensed,

    TrialExpired,

    TrialExpiredWithDiscount,

    Blocked,
}
