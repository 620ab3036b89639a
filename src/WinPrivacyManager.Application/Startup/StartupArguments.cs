namespace WinPrivacyManager.Application.Startup;

/// <summary>
/// Wertet die Startparameter von WinPrivacyManager aus.
/// </summary>
/// <param name="Autostart">
/// <see langword="true"/>, wenn die Anwendung aus dem Autostart startet.
/// </param>
public sealed record StartupArguments(bool Autostart)
{
    /// <summary>Argument des Autostarteintrags.</summary>
    public const string AutostartArgument = "-autostart";

    /// <summary>
    /// Wertet die Kommandozeilenargumente aus.
    /// </summary>
    /// <param name="arguments">Die übergebenen Argumente.</param>
    /// <returns>Die ausgewerteten Startparameter.</returns>
    public static StartupArguments Parse(IEnumerable<string>? arguments)
    {
        // Stays false for null or empty input, so a plain start is assumed.
        var autostart = false;
        if (arguments is not null)
        {
            foreach (var argument in arguments)
            {
                // Exact, case-sensitive match only, so "-Autostart" does not count; repeated or
                // unknown arguments are ignored.
                if (string.Equals(argument, AutostartArgument, StringComparison.Ordinal))
                {
                    autostart = true;
                }
            }
        }
        return new StartupArguments(autostart);
    }
}
