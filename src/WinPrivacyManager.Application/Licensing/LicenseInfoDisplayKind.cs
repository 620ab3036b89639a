/*
 * Four license display states; NotActivated is the first member, so it is the default value.
 */
namespace WinPrivacyManager.Application.Licensing;

public enum LicenseInfoDisplayKind
{
    NotActivated,

    ValidUntil,

    Valid,

    Invalid
}
