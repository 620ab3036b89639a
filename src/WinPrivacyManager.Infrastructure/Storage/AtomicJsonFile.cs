using System.Text.Json;

namespace WinPrivacyManager.Infrastructure.Storage;

/// <summary>
/// Atomares Lesen/Schreiben einer JSON-Benutzereinstellungsdatei. Schreiben
/// laeuft ueber eine eindeutige Temp-Datei mit <c>flush</c> und
/// <c>File.Move(overwrite: true)</c>, damit Abbruch und Strom-Aus nie eine halbe Datei
/// hinterlassen. Unlesbare oder leere Dateien gelten als "nicht gesetzt" und werden
/// beim naechsten Speichern ueberschrieben.
/// </summary>
internal static class AtomicJsonFile
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    /// <summary>
    /// Fehlend, leer oder unlesbar transparent als "kein gespeichertes
    /// Dokument" behandeln (Aufrufer verwendet den Domaenen-Default).
    /// </summary>
    public static T? ReadOrDefault<T>(string path)
        where T : class
    {
        try
        {
            if (!File.Exists(path))
            {
                return null;
            }

            // ReadWrite sharing avoids a sharing violation when another handle has the file open.
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // An empty file counts as unset without calling the deserializer; a JSON null literal
            // also yields null.
            return stream.Length == 0 ? null : JsonSerializer.Deserialize<T>(stream, Options);
        }
        catch (Exception e) when (e is JsonException or IOException or UnauthorizedAccessException
                                        or NotSupportedException)
        {
            // IO-/Schema-Korruption soll nie in den UI-Thread eskalieren; der
            // Uebergang auf den Default passiert beim naechsten Aendern-Speichern.
            return null;
        }
    }

    public static void Write<T>(string path, T value)
        => WriteBytes(path, JsonSerializer.SerializeToUtf8Bytes(value, Options));

    public static void WriteBytes(string path, ReadOnlySpan<byte> content)
    {
        var directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }

        // A GUID suffix keeps concurrent writers from sharing a temp file; CreateNew throws rather
        // than reuse an existing one.
        var tempPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try
        {
            using (var stream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                stream.Write(content);
                // Flush to disk first so the renamed file never lacks its content.
                stream.Flush(flushToDisk: true);
            }

            File.Move(tempPath, path, overwrite: true);
        }
        finally
        {
            // After a successful move the temp file is gone, so this only removes leftovers from a
            // failed write or move.
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
        }
    }
}
