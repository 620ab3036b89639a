/*
 * Holds two directories, the settings directory and the legacy config root, and builds every
 * settings file path from the settings directory. Any two directories can be passed in.
 * CreateDefault supplies the per-user LocalAppData locations.
 */
namespace WinPrivacyManager.Infrastructure.Storage;

/// <summary>
/// Zentrale Pfadstelle fuer alle portablen Einstellungsdateien.
/// </summary>
public sealed record PrivacyManagerPaths(string SettingsDirectory, string LegacyConfigRoot)
{
    /// <summary>Ordnername unter LocalAppData.</summary>
    public const string ProductFolderName = "Cyralin Privacy Manager";

    /// <summary>Produktiver Default {LocalAppData}\Cyralin Privacy Manager\Settings.</summary>
    public static PrivacyManagerPaths CreateDefault()
    {
        // The LocalAppData folder itself also serves as the legacy root, where the old per-vendor
        // user.config folders are searched.
        string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return new PrivacyManagerPaths(
            Path.Combine(local, ProductFolderName, "Settings"),
            LegacyConfigRoot: local);
    }

    /// <summary>
    /// Each path is recomputed from SettingsDirectory on every access. Nothing here creates the
    /// directory or checks that it exists.
    /// </summary>
    public string PreferredTweaksFile => Path.Combine(SettingsDirectory, "preferred-tweaks.json");
    public string MonitoringPreferenceFile => Path.Combine(SettingsDirectory, "monitoring-preference.json");
    public string LicenseRecordFile => Path.Combine(SettingsDirectory, "license.dat");
    public string ErrorLogQueueFile => Path.Combine(SettingsDirectory, "errorlog-queue.json");
    public string MigrationMarkerFile => Path.Combine(SettingsDirectory, "migration-user-config.json");
}
