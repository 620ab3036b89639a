namespace WinPrivacyManager.Application.Licensing;

public enum LicenseInfoKind
{
    NotActivated,    // nothing stored
    NotConfigured,   // no hub endpoint/key (free mode)
    Valid,           // the hub confirms
    Invalid,         // the hub answered, but the serial is not usable (status carries the reason)
    Offline,         // hub not reachable
}

public sealed record LicenseInfo(LicenseInfoKind Kind, LicenseRecord? Record, LicenseStatus? Status);
