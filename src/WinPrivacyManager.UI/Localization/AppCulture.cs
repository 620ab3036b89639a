namespace WinPrivacyManager.UI.Localization;

using System.Globalization;

/// <summary>
/// Fixes the application culture to de-DE for every .NET thread. Nothing in the application
/// follows the operating-system language: UI strings are German and dates, numbers and sorting
/// must use the German culture independently of the regional settings of the machine.
/// </summary>
public static class AppCulture
{
    /// <summary>Name of the fixed culture.</summary>
    public const string Name = "de-DE";

    /// <summary>The fixed German culture.</summary>
    public static CultureInfo Culture { get; } = CultureInfo.GetCultureInfo(Name);

    /// <summary>
    /// Assigns the culture to DefaultThreadCurrentCulture and DefaultThreadCurrentUICulture.
    /// .NET copies these defaults to every newly created thread, so threads started later inherit
    /// de-DE without per-thread adjustments; the main thread is assigned explicitly.
    /// </summary>
    public static void Apply()
    {
        CultureInfo.DefaultThreadCurrentCulture = Culture;
        CultureInfo.DefaultThreadCurrentUICulture = Culture;
        // The defaults reach only threads started afterwards. The calling thread keeps its own
        // culture unless it is assigned here, so Apply must run before other threads start.
        CultureInfo.CurrentCulture = Culture;
        CultureInfo.CurrentUICulture = Culture;
    }
}
