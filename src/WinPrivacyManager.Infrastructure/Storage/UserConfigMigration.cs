/*
 * Moves preferred tweak IDs and the change-monitoring flag from an old XML user.config into the
 * current stores, once per settings directory. Run returns early if the marker file exists.
 * Otherwise it collects candidate user.config files under the legacy root, newest first, and
 * parses them in turn. It imports from the first file that holds the settings section. A marker
 * with time, source and import count is written after an import and also when no usable file
 * exists, so later runs report AlreadyMigrated. IO or access errors give Failed without a marker.
 */
using System.Xml;
using System.Xml.Linq;

using WinPrivacyManager.Application.Migration;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Domain.Preferences;

namespace WinPrivacyManager.Infrastructure.Storage;

/// <summary>
/// Einmalige Migration einer v1-user.config in das portable Settings-Verzeichnis.
/// </summary>
public sealed class UserConfigMigration : ILegacySettingsMigration
{
    internal const string SectionName = "Cyralin.PrivacyManager.Properties.Settings";
    internal const string AppDirectoryPattern = "PrivacyManager.exe_*";
    internal const string ConfigFileName = "user.config";

    private readonly PrivacyManagerPaths _paths;
    private readonly IPreferredTweaksStore _preferredStore;
    private readonly IMonitoringPreferenceStore _monitoringStore;
    /// <summary>
    /// Supplies the timestamp stored in the marker.
    /// </summary>
    private readonly TimeProvider _timeProvider;

    public UserConfigMigration(
        PrivacyManagerPaths paths,
        IPreferredTweaksStore preferredStore,
        IMonitoringPreferenceStore monitoringStore,
        TimeProvider timeProvider)
    {
        _paths = paths ?? throw new ArgumentNullException(nameof(paths));
        _preferredStore = preferredStore ?? throw new ArgumentNullException(nameof(preferredStore));
        _monitoringStore = monitoringStore ?? throw new ArgumentNullException(nameof(monitoringStore));
        _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
    }

    public LegacyMigrationResult Run()
    {
        try
        {
            // Genau einmal: der Marker ist die einzige Wahrheit.
            if (File.Exists(_paths.MigrationMarkerFile))
            {
                return new LegacyMigrationResult(LegacyMigrationStatus.AlreadyMigrated, 0, null, null, null);
            }

            // Candidates arrive ordered newest first, so the loop below reaches the most recently
            // written file first.
            IReadOnlyList<string> candidates = FindCandidates();
            if (candidates.Count == 0)
            {
                // A marker is written even when there is nothing to import, so the directory scan
                // is not repeated on later runs.
                WriteMarker(source: null, imported: 0);
                return new LegacyMigrationResult(LegacyMigrationStatus.NoLegacyFile, 0, null, null, null);
            }

            // Nur die juengste lesbare user.config importieren; bei
            // fehlerhaften Quellen wird der zuletzt aufgetretene Lesefehlertext berichtet.
            string? readError = null;
            foreach (string candidate in candidates)
            {
                LegacySettings? settings;
                try
                {
                    // Parse returns null for well-formed XML that lacks the section. Such a file
                    // is skipped without setting readError.
                    settings = Parse(candidate);
                }
                catch (XmlException ex)
                {
                    // Malformed XML, including a DOCTYPE rejected by Parse, only records its
                    // message before the next, older candidate is tried.
                    readError = ex.Message;
                    continue;
                }

                if (settings is not null)
                {
                    return Import(candidate, settings);
                }
            }

            // The marker and the result name the newest candidate as the source, even if another
            // candidate caused the reported error.
            WriteMarker(source: candidates[0], imported: 0);
            // The fallback text is used only if every candidate was well-formed XML but none had
            // the section. If any parse failed, the message of the last failure is reported.
            return new LegacyMigrationResult(
                LegacyMigrationStatus.LegacyFileUnreadable,
                0,
                null,
                candidates[0],
                readError
                    ?? $"Keine user.config enthaelt den Abschnitt {SectionName}.");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // No marker is written on this path, so the next run tries again. Exceptions of other
            // types are not caught here.
            return new LegacyMigrationResult(LegacyMigrationStatus.Failed, 0, null, null, ex.Message);
        }
    }

    private LegacyMigrationResult Import(string source, LegacySettings settings)
    {
        int imported = 0;
        // Only the keys of the converted result are used as tweak IDs.
        var preferredTweaks = LegacyPreferredKeys.Convert(settings.Preferred);
        foreach (string tweakId in preferredTweaks.Keys)
        {
            // Bereits vorhandene Zuordnungen bleiben gewinnend.
            if (!_preferredStore.Contains(tweakId))
            {
                _preferredStore.Add(tweakId);
                // Only newly added IDs are counted: if three IDs are converted and one already
                // exists, the count is 2.
                imported++;
            }
        }

        // True stays true, while false and null both become null. The result therefore reports
        // true or null, never false.
        bool? monitoringTouched = settings.CheckChanges switch
        {
            true => true,
            _ => null
        };
        if (monitoringTouched.HasValue)
        {
            // False/fehlend laesst die Monitoring-Einstellung unberuehrt.
            _monitoringStore.SetCheckChanges(monitoringTouched.GetValueOrDefault());
        }

        // The marker is written only after the stores are updated. If the import fails midway, no
        // marker is left, and a later retry skips IDs it already added through the Contains check.
        WriteMarker(source, imported);
        return new LegacyMigrationResult(
            LegacyMigrationStatus.Migrated,
            imported,
            monitoringTouched,
            source,
            null);
    }

    /// <summary>
    /// The marker holds the current UTC time from the injected TimeProvider, the source path or
    /// null, and the count of imported IDs.
    /// </summary>
    private void WriteMarker(string? source, int imported) =>
        AtomicJsonFile.Write(
            _paths.MigrationMarkerFile,
            new Marker(_timeProvider.GetUtcNow(), source, imported));

    /// <summary>
    /// Alle vorhandenen user.config-Dateien, absteigend nach
    /// letzter Schreibzeit, Dateiname als deterministischer Tie-Breaker.
    /// Ein unlesbares Verzeichnis unterdrueckt bereits gefundene und kommende
    /// Kandidaten nicht.
    /// </summary>
    private List<string> FindCandidates()
    {
        // Searches exactly three levels below the legacy root: any vendor folder, then an app
        // folder matching the pattern, then any version folder, with user.config directly inside
        // it.
        List<FileInfo> found = [];
        foreach (string vendor in SafeEnumerateDirectories(_paths.LegacyConfigRoot, "*"))
        {
            foreach (string app in SafeEnumerateDirectories(vendor, AppDirectoryPattern))
            {
                foreach (string version in SafeEnumerateDirectories(app, "*"))
                {
                    string candidate = Path.Combine(version, ConfigFileName);
                    if (File.Exists(candidate))
                    {
                        found.Add(new FileInfo(candidate));
                    }
                }
            }
        }

        // Newer write times come first. Equal times fall back to the full path in descending
        // order, ignoring case, so the order does not depend on how directories are enumerated.
        return found
            .OrderByDescending(f => f.LastWriteTimeUtc)
            .ThenByDescending(f => f.FullName, StringComparer.OrdinalIgnoreCase)
            .Select(f => f.FullName)
            .ToList();
    }

    private static IEnumerable<string> SafeEnumerateDirectories(string path, string pattern)
    {
        try
        {
            // A missing path returns an empty list without throwing. An IO or access error also
            // returns an empty list, so only that subtree is lost.
            return Directory.Exists(path)
                ? Directory.GetDirectories(path, pattern)
                : [];
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return [];
        }
    }

    /// <summary>
    /// user.config ist strenges XML – keine Fallback-Strategie. Ein fehlender
    /// Settings-Abschnitt ergibt null.
    /// </summary>
    private static LegacySettings? Parse(string path)
    {
        // DTDs are prohibited and no resolver is set, so no external entities are loaded. A
        // DOCTYPE makes the load throw XmlException, which Run treats as an unreadable file.
        var xmlSettings = new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null
        };

        XDocument document;
        using (XmlReader reader = XmlReader.Create(path, xmlSettings))
        {
            document = XDocument.Load(reader);
        }

        // Elements are matched by local name only, so XML namespaces are ignored. The expected
        // shape is root, then userSettings, then the section, then setting elements with a name
        // attribute and a value child. Only the first userSettings element and the first matching
        // section are used.
        XElement? section = document.Root
            ?.Elements()
            .FirstOrDefault(e => e.Name.LocalName == "userSettings")
            ?.Elements()
            .FirstOrDefault(e => e.Name.LocalName == SectionName);
        if (section is null)
        {
            return null;
        }

        var preferred = new List<string>();
        bool? checkChanges = null;
        // Setting elements without a value child are skipped, and names other than the two cases
        // below are ignored.
        foreach (XElement setting in section.Elements().Where(e => e.Name.LocalName == "setting"))
        {
            XElement? value = setting.Elements().FirstOrDefault(e => e.Name.LocalName == "value");
            if (value is null)
            {
                continue;
            }

            switch ((string?)setting.Attribute("name"))
            {
                case "Preferred":
                    // Descendants finds string elements at any depth under value. Blank entries
                    // and exact duplicates are dropped, and the first-seen order is kept.
                    foreach (XElement item in value.Descendants().Where(e => e.Name.LocalName == "string"))
                    {
                        string key = item.Value;
                        if (!string.IsNullOrWhiteSpace(key) && !preferred.Contains(key, StringComparer.Ordinal))
                        {
                            preferred.Add(key);
                        }
                    }

                    break;

                case "CheckChanges":
                    // Nicht parsbare Werte werden ignoriert.
                    if (bool.TryParse(value.Value.Trim(), out bool parsed))
                    {
                        checkChanges = parsed;
                    }

                    break;
            }
        }

        return new LegacySettings(preferred, checkChanges);
    }

    /// <summary>
    /// Preferred holds distinct, non-blank names. CheckChanges is null when the setting is missing
    /// or cannot be parsed.
    /// </summary>
    private sealed record LegacySettings(IReadOnlyList<string> Preferred, bool? CheckChanges);

    /// <summary>
    /// Shape of the JSON marker. Run only checks that the marker file exists and never reads these
    /// fields back.
    /// </summary>
    internal sealed record Marker(DateTimeOffset MigratedAtUtc, string? Source, int PreferredImported);
}
