using System.Diagnostics;
using System.Reflection;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Versionsanzeige fuer den Fenstertitel (z. B. "v2.0.0.2"). Der Wert wird aus der Produktversion
/// der laufenden Assembly gelesen.
/// </summary>
public static class AppVersionInfo {
    public static string DisplayVersion { get; } = ResolveDisplayVersion();

    /// <summary>
    /// Produktversion der laufenden Assembly ohne den Metadatenteil ab '+'. Ist keine
    /// Produktversion lesbar, wird "2.0.0" verwendet.
    /// </summary>
    private static string ResolveDisplayVersion() {
        // Location is empty when the assembly has no file on disk, as in single-file publishing;
        // then the "2.0.0" fallback applies.
        var path = Assembly.GetExecutingAssembly().Location;
        string? productVersion = string.IsNullOrEmpty(path)
            ? null
            : FileVersionInfo.GetVersionInfo(path).ProductVersion;

        if (productVersion is not null) {
            int plus = productVersion.IndexOf('+', StringComparison.Ordinal);
            if (plus > 0) {
                productVersion = productVersion[..plus];
            }
        }

        return $"v{productVersion ?? "2.0.0"}";
    }
}
