namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Routen der drei Reiter. Shell-Routen <em>absolut</em> navigieren, ohne die bloßen
/// Reiter-Namen kollidieren relative Sektionen mit übergelagerten Seiten.
/// </summary>
public static class AppRoutes
{
    public const string Overview = "uebersicht";
    public const string Settings = "einstellungen";
    public const string Info = "info";

    /// <summary>
    /// The leading "//" makes Shell navigation absolute; for example, Absolute(Settings) yields
    /// "//einstellungen".
    /// </summary>
    public static string Absolute(string route) => "//" + route;
}
