using System.Text;
using System.Text.RegularExpressions;

namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>Pure mapping Exception → <see cref="ErrorReport"/>: truncation
/// within the server limits (message 4000 / details 30000 / context 200 / version 50),
/// UTC timestamp, and the sanitizing of all free-form values the factory itself writes.</summary>
public static partial class ErrorReportFactory
{
    public const string Level = "Error";
    public const int MaxMessageLength = 4000;
    public const int MaxDetailsLength = 30_000;
    public const int MaxContextLength = 200;
    public const int MaxVersionLength = 50;

    private const string TruncationMarker = "... [gekuerzt]";

    /// <summary>Builds the report for one exception. <paramref name="context"/> names the
    /// call site (e.g. "App.DispatcherUnhandledException") — it, the exception text and stack
    /// trace are sanitized; the <see cref="ErrorReportEnvironment"/> supplies
    /// the OS line and the values to redact.</summary>
    public static ErrorReport Create(Exception exception, string? context, ErrorReportEnvironment environment, DateTimeOffset now)
    {
        ArgumentNullException.ThrowIfNull(exception);
        ArgumentNullException.ThrowIfNull(environment);

        // Sanitized before the 200-character cut so the cut cannot leave a partial sensitive value
        // that no longer matches. A null or blank context gives an empty string, which drops both
        // the "[...]" prefix and the Context line.
        var safeContext = string.IsNullOrWhiteSpace(context)
            ? string.Empty
            : Truncate(Sanitize(context.Trim(), environment), MaxContextLength);

        // FullName can be null for some generic type shapes, so the short Name is the fallback.
        var typeName = exception.GetType().FullName ?? exception.GetType().Name;
        // The whole line is sanitized because the type name and message can carry local values
        // too, e.g. "[App.DispatcherUnhandledException] System.IO.IOException: ...".
        var message = Truncate(
            Sanitize((safeContext.Length == 0 ? string.Empty : "[" + safeContext + "] ") + typeName + ": " + SafeMessage(exception), environment),
            MaxMessageLength);

        var details = new StringBuilder();
        details.Append("OS: ").AppendLine(Sanitize(environment.OsVersion, environment));
        if (safeContext.Length > 0)
        {
            details.Append("Context: ").AppendLine(safeContext);
        }

        // ToString includes the message, inner exceptions and stack trace, so it needs the same
        // redaction as the message.
        details.AppendLine(Sanitize(SafeToString(exception), environment));

        // Details are cut only after assembly, so the OS and Context lines at the top survive and
        // the tail of the stack trace is what gets dropped.
        return new ErrorReport(
            now.ToUniversalTime(),
            Level,
            message,
            Truncate(environment.AppVersion, MaxVersionLength),
            Truncate(details.ToString(), MaxDetailsLength));
    }

    /// <summary>Removes the identifying local values from free-form text: concrete
    /// <see cref="ErrorReportEnvironment.SensitiveValues"/> (user name, machine name,
    /// profile path) plus generic patterns for user profile paths, SIDs, machine-style
    /// GUIDs and e-mail addresses.</summary>
    public static string Sanitize(string text, ErrorReportEnvironment environment)
    {
        ArgumentNullException.ThrowIfNull(text);
        ArgumentNullException.ThrowIfNull(environment);

        // Environment-literal redaction, longest values first: e.g. the profile path must
        // be blanked as a whole, not only its user name segment. Values of two characters
        // or fewer are deliberately not redacted — a bare "A" as machine name would
        // otherwise replace unrelated single "A" words in the text.
        const int minimumSensitiveLength = 3;
        // Longest first, so a profile path is replaced whole before a shorter user name inside it
        // could break its match.
        foreach (var value in environment.SensitiveValues
                     .Where(v => !string.IsNullOrWhiteSpace(v))
                     .Select(v => v.Trim())
                     .OrderByDescending(v => v.Length))
        {
            if (value.Length >= minimumSensitiveLength)
            {
                // The lookarounds require no letter, digit or underscore on either side: a machine
                // name "PC1" is redacted on its own but not inside "PC12". Matching ignores case.
                text = Regex.Replace(text, @"(?<![\p{L}\p{N}_])" + Regex.Escape(value) + @"(?![\p{L}\p{N}_])",
                    "<redacted>", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }
        }

        // Runs after the literal pass and replaces only the segment after Users:
        // "C:\Users\someone\AppData" becomes "C:\Users\<user>\AppData".
        text = UserProfilePath().Replace(text, "<user>");
        // Needs at least two numeric parts after "S-1-n", so "S-1-5-21-1-2" is replaced and
        // "S-1-5-18" is not.
        text = Sid().Replace(text, "<sid>");
        text = Guid().Replace(text, "<guid>");
        text = Email().Replace(text, "<email>");
        return text;
    }

    private static string SafeMessage(Exception exception)
    {
        try
        {
            return exception.Message;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A hostile Message getter overridden to throw must not break the reporting path.
            return "(message unavailable)";
        }
    }

    private static string SafeToString(Exception exception)
    {
        try
        {
            return exception.ToString();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // A hostile override overridden to throw falls back to the type name.
            return exception.GetType().FullName ?? exception.GetType().Name;
        }
    }

    private static string Truncate(string value, int max)
    {
        if (value.Length <= max)
        {
            return value;
        }

        // With the 14-character marker and max 200, 186 characters are kept and the result is
        // exactly 200. keep is clamped at 0.
        var keep = Math.Max(0, max - TruncationMarker.Length);
        // Cutting between a surrogate pair would leave an invalid character behind.
        if (keep > 0 && char.IsHighSurrogate(value[keep - 1]))
        {
            // Dropping the dangling high surrogate keeps 185 characters, so the result is one
            // character under max.
            keep--;
        }

        return value[..keep] + TruncationMarker;
    }

    [GeneratedRegex(@"(?<=[\\/]Users[\\/])[^\\/:*?""<>|\r\n]+", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex UserProfilePath();

    [GeneratedRegex(@"S-1-\d+(?:-\d+){2,}", RegexOptions.CultureInvariant)]
    private static partial Regex Sid();

    [GeneratedRegex(@"\b[0-9a-fA-F]{8}-(?:[0-9a-fA-F]{4}-){3}[0-9a-fA-F]{12}\b", RegexOptions.CultureInvariant)]
    private static partial Regex Guid();

    [GeneratedRegex(@"[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(?:\.[A-Za-z0-9\-]+)+", RegexOptions.CultureInvariant)]
    private static partial Regex Email();
}
