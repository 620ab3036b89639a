/*
 * Stores one monitoring flag as a versioned JSON document and reads the file again on every get. A
 * per-instance lock serializes reads and writes, but it does not coordinate with other processes.
 */
using WinPrivacyManager.Domain.Preferences;

namespace WinPrivacyManager.Infrastructure.Storage;

/// <summary>
/// Dateibasierte Ablage der Einstellung zur Aenderungsueberwachung.
/// Ohne gespeicherten Wert ist die Ueberwachung aktiv.
/// </summary>
public sealed class JsonMonitoringPreferenceStore : IMonitoringPreferenceStore
{
    private readonly string _path;
    private readonly Lock _lock = new();

    public JsonMonitoringPreferenceStore(PrivacyManagerPaths paths)
    {
        _path = (paths ?? throw new ArgumentNullException(nameof(paths))).MonitoringPreferenceFile;
    }

    public bool CheckChanges
    {
        get
        {
            lock (_lock)
            {
                // ReadOrDefault returns null for a missing, empty or corrupt file, so the result
                // is true unless false was stored.
                return AtomicJsonFile.ReadOrDefault<Document>(_path)?.CheckChanges ?? true;
            }
        }
    }

    public void SetCheckChanges(bool value)
    {
        lock (_lock)
        {
            // Always writes schema version 1 and replaces the whole file atomically.
            AtomicJsonFile.Write(_path, new Document(Version: 1, CheckChanges: value));
        }
    }

    internal sealed record Document(int Version, bool CheckChanges);
}
