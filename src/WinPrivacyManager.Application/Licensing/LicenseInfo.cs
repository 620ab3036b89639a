namespace WinPrivacyManager.Application.Licensing;

/// <summary>
/// The user-facing license result of the License Info flow.
/// </summary>
/// <param name="Kind">The indicated result.</param>
/// <param name="Record">The stored record, when applicable.</param>
/// <param name="HubStatus">The status reported by the Hub, when available.</param>
public sealed record LicenseInfo(LicenseInfoKind Kind, LicenseRecord? Record, LicenseStatus? HubStatus);
