namespace WinPrivacyManager.Application.Licensing;

/// <summary>The seam to the license hub. <paramref name="activate"/> registers
/// the device (and is rejected by the hub with MAX_DEVICES_REACHED when the device limit is hit).
/// </summary>
public interface ILicenseHubClient
{
    /// <summary>True when endpoint and anon key are configured — empty in a fresh
    /// installation, which leaves the app in free mode.</summary>
    bool IsConfigured { get; }

    /// <summary>Validates a serial against the hub. Returns null when the hub cannot be
    /// reached (transport failure / 5xx) — distinct from a definitive rejection.</summary>
    Task<LicenseValidationResult?> ValidateAsync(string key, bool activate, CancellationToken cancellationToken = default);
}
