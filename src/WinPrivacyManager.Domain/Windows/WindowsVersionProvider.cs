using System.Globalization;
using WinPrivacyManager.Domain.Registry;

namespace WinPrivacyManager.Domain.Windows;

/// <summary>
/// Reads the version of the running Windows from the registry.
/// </summary>
public sealed class WindowsVersionProvider
{
    /// <summary>Key that holds the version of the running Windows.</summary>
    public const string CurrentVersionKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

    /// <summary>First build of Windows 10.</summary>
    public const int MinimumSupportedBuild = 10240;

    private readonly IRegistryAccess _registry;

    /// <param name="registry">Registry access.</param>
    public WindowsVersionProvider(IRegistryAccess registry)
    {
        _registry = registry ?? throw new ArgumentNullException(nameof(registry));
    }

    /// <summary>
    /// Reads CurrentBuildNumber and ReleaseId.
    /// </summary>
    /// <exception cref="PlatformNotSupportedException">The registry holds no Windows version, or there is no registry.</exception>
    public WindowsVersionInfo GetVersion()
    {
        // The build number is required: without it no version can be compared with
        // MinimumSupportedBuild.
        if (!TryReadInt("CurrentBuildNumber", out var build))
        {
            throw new PlatformNotSupportedException("The registry holds no Windows build number.");
        }

        // ReleaseId is optional; if it is absent or not a number, TryParse leaves it at 0 and only
        // the build decides support.
        TryReadInt("ReleaseId", out var releaseId);
        return new WindowsVersionInfo(build, releaseId);
    }

    /// <summary>Whether the running Windows is Windows 10 or later.</summary>
    public bool IsSupportedVersion() => GetVersion().Build >= MinimumSupportedBuild;

    /// <summary>
    /// Values stored as text or as numbers both go through their invariant string form, so "22631"
    /// and 22631 parse the same; anything that isn't a whole number gives false.
    /// </summary>
    private bool TryReadInt(string valueName, out int value) =>
        int.TryParse(
            Convert.ToString(_registry.GetValue(CurrentVersionKey, valueName), CultureInfo.InvariantCulture),
            NumberStyles.Integer,
            CultureInfo.InvariantCulture,
            out value);
}
