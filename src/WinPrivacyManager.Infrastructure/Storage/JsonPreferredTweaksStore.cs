using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Domain.Preferences;

namespace WinPrivacyManager.Infrastructure.Storage;

/// <summary>
/// Dateibasierte, atomar gespeicherte Preferred-Tweaks-Menge. Schreibzugriffe
/// sind hier intern durch ein Lock seriell; prozessuebergreifendes Multi-Writer-Locking
/// gibt es nicht. Die Schemaversion 2 haelt Tweak-Schluessel (nicht Tab-
/// Keys) und migriert aeltere Dateien einmalig mit Sicherung nach <c>.v{Version}.bak</c>.
/// </summary>
public sealed class JsonPreferredTweaksStore : IPreferredTweaksStore
{
    public const int CurrentSchemaVersion = 2;

    private readonly string _path;
    private readonly Lock _lock = new();

    public JsonPreferredTweaksStore(PrivacyManagerPaths paths)
    {
        _path = (paths ?? throw new ArgumentNullException(nameof(paths))).PreferredTweaksFile;
    }

    public bool Contains(string key)
    {
        ArgumentNullException.ThrowIfNull(key);

        lock (_lock)
        {
            // Matching is ordinal and case-sensitive throughout this store.
            return Load().Contains(key, StringComparer.Ordinal);
        }
    }

    public IReadOnlyCollection<string> GetAll()
    {
        lock (_lock)
        {
            // Returns a snapshot copy; later changes are not reflected in it.
            return [.. Load()];
        }
    }

    public void Add(string key)
    {
        ArgumentNullException.ThrowIfNull(key);

        lock (_lock)
        {
            var keys = Load();
            if (keys.Contains(key, StringComparer.Ordinal))
            {
                return;
            }

            keys.Add(key);
            Save(keys);
        }
    }

    public void Remove(string key)
    {
        ArgumentNullException.ThrowIfNull(key);

        lock (_lock)
        {
            var keys = Load();
            // Removes every occurrence, so duplicates already in the file disappear together.
            if (keys.RemoveAll(k => string.Equals(k, key, StringComparison.Ordinal)) > 0)
            {
                Save(keys);
            }
        }
    }

    private List<string> Load()
    {
        // A file without a Version property deserializes with Version 0 and is migrated as legacy.
        var document = AtomicJsonFile.ReadOrDefault<Document>(_path);
        // Null entries and a missing key list are dropped; duplicates already in the file are
        // kept.
        var keys = document?.Keys?.Where(static k => k is not null).ToList() ?? [];
        // Aeltere Schemaversionen fuehren Tab-Keys; sie werden einmalig gesichert und
        // als v2 mit der aufgeloesten Tweak-Id-Menge neu geschrieben.
        return document is { Version: < CurrentSchemaVersion } legacy
            ? MigrateToIds(keys, legacy.Version)
            : keys;
    }

    /// <summary>
    /// Konvertiert alte Tab-Keys → v2-Tweak-Ids, sichert die alte Datei einmalig
    /// nach <c>.v{fromVersion}.bak</c> und schreibt v2 atomar.
    /// </summary>
    private List<string> MigrateToIds(List<string> legacyKeys, int fromVersion)
    {
        var migrated = LegacyPreferredKeys.Convert(legacyKeys).Keys.ToList();
        try
        {
            var backupPath = $"{_path}.v{fromVersion}.bak";
            // An existing backup is never replaced, so it keeps the state from the first
            // migration.
            if (!File.Exists(backupPath))
            {
                File.Copy(_path, backupPath);
            }

            // If the copy fails, Save is skipped as well, so the file stays at the old version and
            // migration repeats on the next load.
            Save(migrated);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // Migration ist best effort: die migrierte Menge gilt fuer diesen Aufruf trotzdem.
        }

        return migrated;
    }

    private void Save(List<string> keys) =>
        AtomicJsonFile.Write(_path, new Document(CurrentSchemaVersion, keys));

    internal sealed record Document(int Version, List<string> Keys);
}
