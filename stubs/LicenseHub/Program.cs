// Stand-in licence hub, started on its own: dotnet run --project stubs/LicenseHub
LicenseHub.LicenseHubApp.Build(Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder(args)).Run();
