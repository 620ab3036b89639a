namespace WinPrivacyManager.Application.Startup;

/// <summary>
/// Konfiguriert den Anwendungsstart.
/// </summary>
/// <param name="SkipLicenseCheck">
/// <see langword="true"/> überspringt die Lizenzprüfung und den Aktivierungsdialog.
/// </param>
public sealed record StartupOptions(bool SkipLicenseCheck);
