namespace WinPrivacyManager.Application.Migration;

/// <summary>
/// Ergebnis einer Migration alter Einstellungen.
/// </summary>
/// <param name="Status">Was die Migration getan hat.</param>
/// <param name="PreferredImported">Anzahl übernommener bevorzugter Tweaks.</param>
/// <param name="CheckChangesImported">Übernommene Überwachungseinstellung.</param>
/// <param name="SourcePath">Datei, aus der migriert wurde.</param>
/// <param name="Error">Aufgetretener Fehler.</param>
public sealed record LegacyMigrationResult(
    LegacyMigrationStatus Status,
    int PreferredImported = 0,
    bool? CheckChangesImported = null,
    string? SourcePath = null,
    string? Error = null);
