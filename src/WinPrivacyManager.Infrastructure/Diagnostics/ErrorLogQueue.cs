using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Infrastructure.Storage;

namespace WinPrivacyManager.Infrastructure.Diagnostics;

/// <summary>
/// Persistierte Fehlerlog-Warteschlange.
/// </summary>
public sealed class ErrorLogQueue
{
    /// <summary>Maximale Anzahl gepufferter Einträge (ältere werden verworfen).</summary>
    public const int MaxEntries = 100;

    private readonly string _path;
    /// <summary>
    /// The lock only serialises Load and Save calls on this instance.
    /// </summary>
    private readonly Lock _lock = new();

    public ErrorLogQueue(PrivacyManagerPaths paths)
    {
        _path = (paths ?? throw new ArgumentNullException(nameof(paths))).ErrorLogQueueFile;
    }

    /// <summary>Lädt die gepufferten, brauchbaren Einträge.</summary>
    public IReadOnlyList<ErrorReport> Load()
    {
        lock (_lock)
        {
            var doc = AtomicJsonFile.ReadOrDefault<Document>(_path);
            // A null document or one without an entry list counts as an empty queue.
            if (doc?.Entries is null)
            {
                return [];
            }

            // Unusable entries are dropped before trimming, so the cap counts only entries with
            // message and level. Trim keeps the tail: 130 entries leave those at index 30 to 129.
            return Trim([.. doc.Entries.Where(IsUsable)]);
        }
    }

    /// <summary>Schreibt die Einträge atomar, gekürzt auf <see cref="MaxEntries"/>; ohne Einträge wird die Datei gelöscht.</summary>
    public void Save(IReadOnlyList<ErrorReport> entries)
    {
        ArgumentNullException.ThrowIfNull(entries);

        lock (_lock)
        {
            var list = Trim([.. entries.Where(IsUsable)]);
            // An empty queue is stored as no file, so a later Load returns an empty list.
            if (list.Count == 0)
            {
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }
                return;
            }

            AtomicJsonFile.Write(_path, new Document(Version: 1, Entries: list));
        }
    }

    /// <summary>Behält nur die jüngsten <see cref="MaxEntries"/> Einträge.</summary>
    internal static List<ErrorReport> Trim(List<ErrorReport> entries)
        => entries.Count > MaxEntries ? entries[^MaxEntries..] : entries;

    /// <summary>True für einen Eintrag mit Nachricht und Level.</summary>
    private static bool IsUsable(ErrorReport entry)
        => entry is not null
        && !string.IsNullOrWhiteSpace(entry.Message)
        && !string.IsNullOrWhiteSpace(entry.Level);

    /// <summary>
    /// Save always writes Version 1; Load does not check it.
    /// </summary>
    private sealed record Document(int Version, List<ErrorReport> Entries);
}
