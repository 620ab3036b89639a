using System.Reflection;

namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>The identifying local context the text sanitizing removes.
/// <see cref="SensitiveValues"/> are values literally supplied by the
/// environment (user name, machine name, profile path), not magic literals.</summary>
public sealed record ErrorReportEnvironment(
    string AppVersion,
    string OsVersion,
    IReadOnlyList<string> SensitiveValues)
{
    /// <summary>Snapshot of the actual process: assembly version and Environment values.</summary>
    public static ErrorReportEnvironment Current()
    {
        // GetEntryAssembly can return null, for example under a test host, so this falls back to
        // this assembly; a missing Version becomes "unknown".
        var appVersion = (Assembly.GetEntryAssembly() ?? typeof(ErrorReportEnvironment).Assembly)
                             .GetName().Version?.ToString() ?? "unknown";

        // Only these three values are redacted literally; anything else identifying must be caught
        // by the generic patterns in ErrorReportFactory.Sanitize.
        var sensitive = new List<string>();
        TryAdd(sensitive, () => Environment.UserName);
        TryAdd(sensitive, () => Environment.MachineName);
        TryAdd(sensitive, () => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

        return new ErrorReportEnvironment(appVersion, Environment.OSVersion.VersionString, sensitive);
    }

    /// <summary>
    /// Only the three listed exception types are swallowed; any other exception from a getter
    /// propagates out of Current.
    /// </summary>
    private static void TryAdd(List<string> list, Func<string> read)
    {
        try
        {
            var value = read();
            if (!string.IsNullOrWhiteSpace(value))
            {
                list.Add(value);
            }
        }
        catch (Exception ex) when (ex is InvalidOperationException or PlatformNotSupportedException or System.Security.SecurityException)
        {
            // An environment value without readable content simply is not sanitized — the
            // report content itself must not fail because of that.
        }
    }
}
