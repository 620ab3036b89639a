using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Domain.Tweaks;

/// <summary>
/// Describes on which Windows builds a tweak applies.
/// Example: MinBuild = 26200 for Windows 11 25H2.
/// </summary>
public sealed record TweakAvailability(
    int? MinBuild = null,
    int? RequiredReleaseId = null,
    int? ExcludedReleaseId = null)
{
    /// <summary>Available on ALL Windows versions.</summary>
    public static TweakAvailability Always { get; } = new();

    /// <summary>
    /// Every bound that is set must hold, and a null bound means no limit. MinBuild is inclusive:
    /// with 22000, build 22000 passes and 19045 fails.
    /// </summary>
    public bool IsAvailable(WindowsVersionInfo version)
    {
        ArgumentNullException.ThrowIfNull(version);

        if (MinBuild is { } minBuild && version.Build < minBuild)
            return false;

        if (RequiredReleaseId is { } requiredReleaseId && version.ReleaseId != requiredReleaseId)
            return false;

        if (ExcludedReleaseId is { } excludedReleaseId && version.ReleaseId == excludedReleaseId)
            return false;

        return true;
    }
}
