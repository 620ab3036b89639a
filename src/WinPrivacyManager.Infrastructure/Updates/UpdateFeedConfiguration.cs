namespace WinPrivacyManager.Infrastructure.Updates;

/// <summary>
/// Fest verdrahtete Update-Feed-Konstanten: jede Major-Version veroeffentlicht ihren Feed
/// unter <c>v{Major}/appcast.xml</c> unterhalb von <see cref="FeedBaseUrl"/>.
/// </summary>
public static class UpdateFeedConfiguration
{
    /// <summary>Basis-Pfad aller Feeds.</summary>
    public const string FeedBaseUrl = "https://updates.example/updatesprivacymanager/";

    /// <summary>
    /// Base64-kodierter 32-Byte-Ed25519-Public-Key, mit dem Feed und Downloads
    /// geprueft werden.
    /// </summary>
    public const string Ed25519PublicKey = "s0K9mAeZCzZWrspII7XiQRcRsEO2qWpgZTmPWa1NZwQ=";

    /// <summary>Feed-Adresse der gegebenen Major-Version.</summary>
    public static string GetAppcastUrl(int majorVersion) =>
        $"{FeedBaseUrl}v{majorVersion}/appcast.xml";

    /// <summary>
    /// Stille Inno-Setup-Argumente: der Installer schliesst die laufende App und
    /// startet sie nach dem Update neu.
    /// </summary>
    public static readonly IReadOnlyList<string> InstallerArguments =
    [
        "/SILENT",
        "/SUPPRESSMSGBOXES",
        "/NORESTART",
        "/SP-",
        "/CLOSEAPPLICATIONS",
        "/WPMRESTART=1"
    ];
}
