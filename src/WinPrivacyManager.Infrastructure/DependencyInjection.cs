/*
 * Registers the infrastructure implementations of the application and domain ports as singletons
 * and returns the same collection for chaining. Paths, the time source, license hub options, the
 * error report environment and update options use TryAdd, so an instance registered before this
 * call is kept. All other ports use AddSingleton, which appends. If a caller registered one of
 * those ports earlier, resolving a single instance therefore returns the registration made here.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Migration;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.Application.Updates;
using WinPrivacyManager.Domain.Preferences;
using WinPrivacyManager.Domain.Registry;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;
using WinPrivacyManager.Infrastructure.Platform;
using WinPrivacyManager.Infrastructure.Registry;
using WinPrivacyManager.Infrastructure.Storage;
using WinPrivacyManager.Infrastructure.Updates;

namespace WinPrivacyManager.Infrastructure;

/// <summary>Composition-Root-Erweiterung fuer den Infrastruktur-Layer.</summary>
public static class DependencyInjection
{
    /// <summary>Registriert alle Infrastruktur-Implementierungen der Hexagon-Ports.</summary>
    public static IServiceCollection AddInfrastructure(this IServiceCollection services)
    {
        // Throws before anything is registered, so a null collection leaves no partial
        // registrations.
        ArgumentNullException.ThrowIfNull(services);

        // Pfade und Zeitquelle: unter Test vom Aufrufer vorregistrierte Instanzen haben Vorrang.
        services.TryAddSingleton(PrivacyManagerPaths.CreateDefault());
        // Registered under TimeProvider, so a fake time source registered earlier stays in effect.
        services.TryAddSingleton(TimeProvider.System);

        services.AddSingleton<IRegistryAccess, RegistryAccess>();
        services.AddSingleton<IPreferredTweaksStore, JsonPreferredTweaksStore>();
        services.AddSingleton<IMonitoringPreferenceStore, JsonMonitoringPreferenceStore>();
        services.AddSingleton<ILegacySettingsMigration, UserConfigMigration>();
        services.AddSingleton<IWindowsEnvironment, WindowsEnvironment>();
        services.AddSingleton<IBrowserLauncher, ShellBrowserLauncher>();
        // The factory runs only on first resolution, so the options are built once and only when
        // first needed.
        services.TryAddSingleton(_ => LicenseHubOptions.FromEnvironment(null, null));
        services.AddSingleton<IMachineIdProvider, RegistryMachineIdProvider>();
        services.AddSingleton<ILicenseHubClient, LicenseHubClient>();
        services.AddSingleton<ILicenseRecordStore, DpapiLicenseRecordStore>();
        services.TryAddSingleton(_ => ErrorReportEnvironment.Current());
        // Registered under its concrete class rather than an interface.
        services.AddSingleton<ErrorLogQueue>();
        services.AddSingleton<IErrorReporter, RemoteErrorLogService>();
        // This default instance is used unless UpdateOptions was registered before this call.
        services.TryAddSingleton(new UpdateOptions(false));
        services.AddSingleton<IAppVersionProvider, AssemblyAppVersionProvider>();
        // FileUpdateLog's constructor needs PrivacyManagerPaths and IErrorReporter, both
        // registered in this method.
        services.AddSingleton<IUpdateLog, FileUpdateLog>();
        services.AddSingleton<IUpdateInstallerLauncher, ProcessUpdateInstallerLauncher>();
        // As a singleton, the engine builds its feed address once, from the version
        // IAppVersionProvider reports at first resolution.
        services.AddSingleton<IUpdateEngine, SparkleUpdateEngine>();
        services.AddSingleton<IAutoUpdateService, AutoUpdateService>();
        return services;
    }
}
