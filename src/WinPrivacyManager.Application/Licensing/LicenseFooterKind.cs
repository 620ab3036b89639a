namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Footer state. NotActivated has nothing stored, unlike Invalid, whose stored record no longer
/// validates.
/// </summary>
public enum LicenseFooterKind
{
    NotActivated,
    Active,            // license valid (Status.IsValid)
    Invalid,           // stored but no longer valid — on click the info dialog (status reason)
}
