using System.Text;

namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// Konfiguration der License-Hub-Anbindung. Der API-Token stammt aus einer Umgebungsvariablen
/// oder, falls keine gesetzt ist, aus dem eingebetteten Token (<see cref="EmbeddedLicenseHubToken"/>).
/// </summary>
public sealed record LicenseHubOptions
{
    /// <summary>Standard-Basis-URL des License-Hub-API.</summary>
    public const string DefaultBaseUrl = "https://licensehub.example";

    /// <summary>Produktname, unter dem der Client gegen den Hub meldet.</summary>
    public const string DefaultProductName = "WinPrivacyManager";

    /// <summary>Umgebungsvariable, die die Basis-URL überschreibt (z. B. für Tests).</summary>
    public const string UrlEnvironmentVariable = "WPM_LICENSEHUB_URL";

    /// <summary>Umgebungsvariable, die den API-Token überschreibt (z. B. für Tests).</summary>
    public const string TokenEnvironmentVariable = "WPM_LICENSEHUB_TOKEN";

    private string _baseUrl;
    private string? _apiToken;
    private Func<string?>? _tokenProvider;
    private string _productName;
    private int _clientMajorVersion;
    private TimeSpan _timeout;

    /// <summary>
    /// Standard-Client-Hauptversion, aus der Assembly-Version gelesen (0, falls nicht ermittelbar).
    /// </summary>
    public static int DefaultClientMajorVersion { get; } = typeof(LicenseHubOptions).Assembly.GetName().Version?.Major ?? 0;

    /// <summary>
    /// These defaults hold unless an object initializer sets the property, e.g. a 15-second
    /// timeout.
    /// </summary>
    public LicenseHubOptions()
    {
        _baseUrl = DefaultBaseUrl;
        _productName = DefaultProductName;
        // This is 0 when the assembly version cannot be read.
        _clientMajorVersion = DefaultClientMajorVersion;
        _timeout = TimeSpan.FromSeconds(15);
    }

    /// <summary>Basis-URL des Hubs (ohne Pfad).</summary>
    public string BaseUrl
    {
        get => _baseUrl;
        init => _baseUrl = value;
    }

    /// <summary>Client-API-Token. Null/leer = nicht konfiguriert.</summary>
    public string? ApiToken
    {
        get => _apiToken;
        init => _apiToken = value;
    }

    /// <summary>Laufzeitliche Token-Quelle; <see cref="ApiToken"/> geht vor.</summary>
    public Func<string?>? TokenProvider
    {
        get => _tokenProvider;
        init => _tokenProvider = value;
    }

    /// <summary>Produktname für den Hub.</summary>
    public string ProductName
    {
        get => _productName;
        init => _productName = value;
    }

    /// <summary>Hauptversion des Clients für versionsbeschränkte Lizenzen.</summary>
    public int ClientMajorVersion
    {
        get => _clientMajorVersion;
        init => _clientMajorVersion = value;
    }

    /// <summary>HTTP-Zeitüberschreitung.</summary>
    public TimeSpan Timeout
    {
        get => _timeout;
        init => _timeout = value;
    }

    /// <summary>true, wenn ein Token und eine absolute HTTPS-URL vorliegen.</summary>
    public bool IsConfigured => !string.IsNullOrWhiteSpace(ResolveToken()) && Uri.TryCreate(BaseUrl, UriKind.Absolute, out var uri) && uri.Scheme == Uri.UriSchemeHttps;

    /// <summary>Zieladresse des Validierungsendpunkts.</summary>
    public Uri ValidateUri => new(new Uri(BaseUrl.TrimEnd('/') + "/"), "api/licenses/validate");

    /// <summary>Zieladresse des Fehlerlog-Eingangs.</summary>
    public Uri ErrorLogsUri => new(new Uri(BaseUrl.TrimEnd('/') + "/"), "api/errorlogs");

    /// <summary>Liefert den aktuellen Token (expliziter <see cref="ApiToken"/> vor <see cref="TokenProvider"/>).</summary>
    public string? ResolveToken()
    {
        // A whitespace-only ApiToken counts as absent, so the provider is asked. The provider runs
        // on every call, including each IsConfigured read.
        var token = string.IsNullOrWhiteSpace(ApiToken) ? TokenProvider?.Invoke() : ApiToken;
        // Whitespace-only results become null and others are trimmed, e.g. " abc " gives "abc".
        return string.IsNullOrWhiteSpace(token) ? null : token.Trim();
    }

    /// <summary>
    /// Baut die Optionen aus Umgebungsvariablen mit Standardwerten als Rückfall.
    /// </summary>
    public static LicenseHubOptions FromEnvironment(Func<string, string?>? getEnvironmentVariable = null, Func<string?>? embeddedTokenProvider = null)
    {
        // Tests can pass a lookup instead of the process environment.
        getEnvironmentVariable ??= Environment.GetEnvironmentVariable;
        // With no embedded token and no provider passed in, no fallback source exists.
        embeddedTokenProvider ??= EmbeddedLicenseHubToken.IsPresent ? EmbeddedLicenseHubToken.TryGet : null;

        var baseUrl = getEnvironmentVariable(UrlEnvironmentVariable);
        var apiToken = getEnvironmentVariable(TokenEnvironmentVariable);

        // A set environment token also clears the provider, so the embedded token is not read.
        var environmentTokenPresent = !string.IsNullOrWhiteSpace(apiToken);
        return new LicenseHubOptions
        {
            BaseUrl = string.IsNullOrWhiteSpace(baseUrl) ? DefaultBaseUrl : baseUrl.Trim(),
            ApiToken = environmentTokenPresent ? apiToken!.Trim() : null,
            TokenProvider = environmentTokenPresent ? null : embeddedTokenProvider,
        };
    }

    /// <summary>Gibt die Optionen ohne Token und Token-Quelle aus.</summary>
    private bool PrintMembers(StringBuilder builder)
    {
        // This replaces the record's generated member list, so ToString never shows ApiToken or
        // TokenProvider. Returning true makes ToString add a space before the closing brace.
        builder.Append("BaseUrl = ").Append(BaseUrl)
            .Append(", ProductName = ").Append(ProductName)
            .Append(", ClientMajorVersion = ").Append(ClientMajorVersion)
            .Append(", Timeout = ").Append(Timeout);
        return true;
    }
}
