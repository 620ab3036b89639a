namespace WinPrivacyManager.Application.Licensing;

/// <summary>The license state machine: startup check with 14-day offline
/// grace, activation, info, serial reset.</summary>
public interface ILicenseService
{
    /// <summary>
    /// Validates with activate true and persists the outcome, including a revoked flag on definite
    /// rejection.
    /// </summary>
    Task<StartupLicenseResult> CheckAtStartupAsync(CancellationToken cancellationToken = default);

    Task<ActivationResult> ActivateAsync(string serial, CancellationToken cancellationToken = default);

    /// <summary>
    /// Validates with activate false and never marks the stored record revoked.
    /// </summary>
    Task<LicenseInfo> GetInfoAsync(CancellationToken cancellationToken = default);

    /// <summary>Clear the local serial/activation state (info dialog) — enables activation
    /// again after changing the store.</summary>
    void ResetSerial();
}
