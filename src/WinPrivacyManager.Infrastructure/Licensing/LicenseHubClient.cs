/*
 * Posts a serial, this device's machine id, the product name, the client major version and the
 * activate flag to the hub's validate endpoint, and maps the answer to a LicenseValidationResult.
 * A null result means the hub could not be reached: status 500 or above, a transport error, or the
 * HttpClient timeout. Any other response, including 4xx, yields a result, which is valid only when
 * the status is 2xx and the body says valid.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using WinPrivacyManager.Application.Licensing;

namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// HTTP-Client des License-Hubs: prueft eine Seriennummer fuer dieses Geraet. Nicht erreichbar
/// (Transportfehler, Zeitueberschreitung, 5xx) ergibt null, eine Ablehnung ein ungueltiges Ergebnis.
/// </summary>
public sealed class LicenseHubClient : ILicenseHubClient, IDisposable
{
    /// <summary>
    /// Web defaults write camelCase property names and match names case-insensitively when reading;
    /// for example, Serial is sent as serial.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly LicenseHubOptions _options;
    private readonly IMachineIdProvider _machineId;
    private readonly HttpClient _http;

    public LicenseHubClient(LicenseHubOptions options, IMachineIdProvider machineId)
        : this(options, machineId, new SocketsHttpHandler())
    {
    }

    internal LicenseHubClient(LicenseHubOptions options, IMachineIdProvider machineId, HttpMessageHandler handler)
    {
        _options = options ?? throw new ArgumentNullException(nameof(options));
        _machineId = machineId ?? throw new ArgumentNullException(nameof(machineId));
        _http = new HttpClient(handler ?? throw new ArgumentNullException(nameof(handler))) { Timeout = options.Timeout };
    }

    public bool IsConfigured => _options.IsConfigured;

    public async Task<LicenseValidationResult?> ValidateAsync(string key, bool activate, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(key);
        using var request = new HttpRequestMessage(HttpMethod.Post, _options.ValidateUri)
        {
            Content = JsonContent.Create(
                new ValidateRequest(key, _machineId.GetMachineId(), _options.ProductName, _options.ClientMajorVersion, activate),
                options: Json),
        };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _options.ResolveToken());

        try
        {
            // A cancellation by the caller's own token is not caught and propagates. Only a
            // TaskCanceledException while that token is not cancelled is treated as the timeout.
            using var response = await _http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if ((int)response.StatusCode >= 500)
            {
                return null;
            }

            ValidateResponse? answer = null;
            try
            {
                // An empty or malformed body throws JsonException, which leaves answer null and so
                // produces an invalid result.
                answer = await response.Content.ReadFromJsonAsync<ValidateResponse>(Json, cancellationToken).ConfigureAwait(false);
            }
            catch (JsonException)
            {
                // Unlesbare Antwort: keine gueltige Lizenz.
            }

            // Both checks must hold: a 404 whose body carries valid true still gives an invalid
            // result. A null answer makes activated false and passes null to
            // LicenseStatusParser.Parse.
            return new LicenseValidationResult(
                response.IsSuccessStatusCode && answer?.Valid == true,
                answer?.Activated == true,
                LicenseStatusParser.Parse(answer?.Status),
                answer?.LicenseType,
                answer?.ExpiresAt);
        }
        catch (HttpRequestException)
        {
            return null;
        }
        catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            return null; // Zeitueberschreitung
        }
    }

    public void Dispose() => _http.Dispose();

    private sealed record ValidateRequest(string Serial, string MachineId, string ProductName, int ClientMajorVersion, bool Activate);

    private sealed record ValidateResponse(bool Valid, bool Activated, string? Status, string? LicenseType, DateTimeOffset? ExpiresAt);
}
