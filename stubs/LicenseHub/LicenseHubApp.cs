// Stand-in for the licence hub, an outside server that cannot be had here. It speaks what
// LicenseHubClient and RemoteErrorLogService send: every licence validation is refused; error
// reports that carry a token are accepted, kept in memory and written to the console.
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace LicenseHub;

/// <summary>Builds the stand-in hub on a given builder (own process or test server).</summary>
public static class LicenseHubApp
{
    /// <summary>
    /// Maps the two endpoints. A serial listed under the configuration section <c>Licenses</c>
    /// (e.g. <c>Licenses__ABC=TrialExpired</c>) is refused with that status, any other with NotFound.
    /// </summary>
    public static WebApplication Build(WebApplicationBuilder builder)
    {
        ArgumentNullException.ThrowIfNull(builder);
        builder.Services.AddSingleton<ErrorLogInbox>();
        var app = builder.Build();

        app.MapPost("/api/licenses/validate", (ValidateRequest request, IConfiguration configuration) =>
            Results.Json(new
            {
                valid = false,
                activated = false,
                status = configuration[$"Licenses:{request.Serial}"] ?? "NotFound",
            }));

        app.MapPost("/api/errorlogs", (HttpRequest http, JsonElement report, ErrorLogInbox inbox) =>
        {
            var authorization = http.Headers.Authorization.ToString();
            if (!authorization.StartsWith("Bearer ", StringComparison.Ordinal) || string.IsNullOrWhiteSpace(authorization[7..]))
            {
                return Results.Unauthorized();
            }

            inbox.Reports.Enqueue(report);
            Console.WriteLine($"errorlog: {report.GetProperty("message").GetString()}");
            return Results.Accepted();
        });

        return app;
    }

    /// <summary>The field of a validation request that the hub reads.</summary>
    public sealed record ValidateRequest(string? Serial);
}

/// <summary>The error reports the hub accepted.</summary>
public sealed class ErrorLogInbox
{
    public ConcurrentQueue<JsonElement> Reports { get; } = new();
}
