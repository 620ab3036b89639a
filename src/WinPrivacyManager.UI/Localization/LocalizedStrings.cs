namespace WinPrivacyManager.UI.Localization;

using System.Globalization;
using System.Resources;

/// <summary>
/// Loads the UI strings from the satellite resources, so the texts are resource data
/// instead of literals embedded in the code. This type reads the resources manually
/// through a <see cref="ResourceManager"/> instead of relying on generated designer accessors.
/// </summary>
public static class LocalizedStrings
{
    /// <summary>Base name of the resources; the satellite file <c>Strings.de-DE.resx</c> is loaded for the German culture.</summary>
    public const string BaseName = "WinPrivacyManager.UI.Localization.Strings";

    /// <summary>
    /// Created once when the type initializes. Resources are resolved only when a string is first
    /// requested.
    /// </summary>
    private static readonly ResourceManager Manager = new(BaseName, typeof(LocalizedStrings).Assembly);

    /// <summary>
    /// Returns the string of the specified key for the German culture. A missing resource or an
    /// empty value yields a visible placeholder (<c>[!Key!]</c>) instead of an exception: a localization
    /// gap must not break the application at startup, but has to stand out in the user interface.
    /// </summary>
    public static string Get(string key) => Lookup(Manager, key, AppCulture.Culture);

    /// <summary>The placeholder returned for a key that has no translation.</summary>
    public static string Placeholder(string key) => $"[!{key}!]";

    /// <summary>
    /// Resource lookup, separated from the static manager so the fallback behavior can be tested
    /// against the packaged satellite resources directly.
    /// </summary>
    public static string Lookup(ResourceManager manager, string key, CultureInfo culture)
    {
        try
        {
            string? value = manager.GetString(key, culture);
            // A null result (key absent) and an empty value both give the placeholder, e.g. a
            // missing key "Title" yields "[!Title!]".
            return string.IsNullOrEmpty(value) ? Placeholder(key) : value;
        }
        catch (MissingManifestResourceException)
        {
            // Thrown when no resources for the base name are found. Any other exception is not
            // caught and propagates to the caller.
            return Placeholder(key);
        }
        catch (MissingSatelliteAssemblyException)
        {
            return Placeholder(key);
        }
    }
}
