using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Updates;
using WinPrivacyManager.Infrastructure.Storage;

namespace WinPrivacyManager.Infrastructure.Updates;

/// <summary>
/// Autoupdate-Log als Textdatei <c>autoupdate.log</c> im Einstellungsverzeichnis.
/// Ein Exception-Eintrag geht zusaetzlich an den <see cref="IErrorReporter"/>; dessen
/// Fehler werden verschluckt, damit die Updatepruefung nie daran scheitert.
/// </summary>
public sealed class FileUpdateLog : IUpdateLog
{
    private readonly string _path;
    private readonly IErrorReporter _reporter;
    /// <summary>
    /// This lock only orders appends within this instance. Other instances or processes writing the
    /// same file are not coordinated.
    /// </summary>
    private readonly object _gate = new();

    public FileUpdateLog(PrivacyManagerPaths paths, IErrorReporter reporter)
    {
        ArgumentNullException.ThrowIfNull(paths);
        _reporter = reporter ?? throw new ArgumentNullException(nameof(reporter));
        _path = Path.Combine(paths.SettingsDirectory, "autoupdate.log");
    }

    public void Info(string message) => Write("INFO", message);

    public void Error(string message, Exception? exception = null)
    {
        // Only the exception's type and message go into the file; the stack trace does not.
        Write("ERROR", exception is null ? message : $"{message} {exception.GetType().Name}: {exception.Message}");
        if (exception is not null)
        {
            try
            {
                // Reporting happens after the file write, so a failing reporter cannot lose the
                // log line. OutOfMemoryException still propagates.
                _reporter.Report(exception, "Update");
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // Crashlog darf die Updatepruefung ebensowenig scheitern lassen.
            }
        }
    }

    private void Write(string level, string message)
    {
        try
        {
            lock (_gate)
            {
                // The directory is created on every write, so logging works before anything else
                // has created the settings directory.
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
                // The timestamp is local time with its UTC offset.
                File.AppendAllText(_path, $"{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss zzz} [{level}] {message}{Environment.NewLine}");
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // Ein nicht schreibbares Log darf die Updatepruefung nicht scheitern lassen.
        }
    }
}
