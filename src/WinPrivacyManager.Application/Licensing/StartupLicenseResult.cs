namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// Outcome of the startup license decision flow.
/// </summary>
public sealed record StartupLicenseResult(
    StartupLicenseKind Kind,
    LicenseRecord? Record,
    LicenseStatus? HubStatus = null)
{
    /// <summary>
    /// HubStatus stays null whenever the hub was not configured or not reached.
    /// </summary>
    public bool CanStart => Kind is StartupLicenseKind.Valid or StartupLicenseKind.ValidOfflineGrace;
}
