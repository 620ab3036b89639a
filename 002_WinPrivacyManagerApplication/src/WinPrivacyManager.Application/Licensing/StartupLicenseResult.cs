namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Outcome of the startup license decision flow.
/// </summary>
public sealed record StartupLicenseResult(
    StartupLicenseKind Kind,
    LicenseRecord? Record,
    LicenseStatus? HubStatus)
{
    public bool CanStart => Kind is StartupLicenseKind.StartAppliance or StartupLicenseKind.SilentStart;
}
