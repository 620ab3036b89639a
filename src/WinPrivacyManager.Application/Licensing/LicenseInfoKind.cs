/*
 * Five license info states; NotActivated is the first member, so a default LicenseInfoKind reads
 * as NotActivated.
 */
namespace WinPrivacyManager.Application.Licensing;

public enum LicenseInfoKind
{
    NotActivated,

    Valid,

    Invalid,

    Offline,

    NotConfigured
}
