using System.Diagnostics;
using System.Reflection;
using WinPrivacyManager.Application.Updates;

namespace WinPrivacyManager.Infrastructure.Updates;

/// <summary>
/// Liest die laufende Produktversion aus der <c>FileVersion</c> der Einstiegs-Assembly.
/// Ohne Pfad oder bei nicht lesbarer Version ist das Ergebnis <c>null</c>.
/// </summary>
public sealed class AssemblyAppVersionProvider : IAppVersionProvider
{
    public Version? Current
    {
        get
        {
            // Location is empty when the entry assembly is not loaded from a file, such as in a
            // single-file publish.
            var path = Assembly.GetEntryAssembly()?.Location;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // A missing FileVersion fails TryParse and yields null.
            return Version.TryParse(FileVersionInfo.GetVersionInfo(path).FileVersion, out var version)
                ? version
                : null;
        }
    }
}
