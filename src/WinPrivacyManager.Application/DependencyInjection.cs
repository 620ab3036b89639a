/*
 * Registers the application layer's services with the dependency-injection container, all with a
 * singleton lifetime, and returns the same collection so calls can be chained. The system clock is
 * added with TryAdd, so a TimeProvider registered before this call, such as a test clock, is kept.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Lifecycle;
using WinPrivacyManager.Application.Monitoring;
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application;

public static class DependencyInjection
{
	public static IServiceCollection AddApplication(this IServiceCollection services)
	{
		ArgumentNullException.ThrowIfNull(services);

		services.TryAddSingleton(TimeProvider.System);
		// These plain AddSingleton calls do not check for existing entries, so calling
		// AddApplication twice adds duplicates, and resolving one service then returns the last
		// registration.
		services.AddSingleton<WindowsVersionProvider>();
		services.AddSingleton<TweakExecutor>();
		services.AddSingleton<PreferredTweakService>();
		services.AddSingleton<AnalyzeTweaksUseCase>();
		services.AddSingleton<ApplyTweaksUseCase>();
		services.AddSingleton<OptimizeTweaksUseCase>();
		services.AddSingleton<PreferredTweaksMonitor>();
		services.AddSingleton<SessionEndTracker>();
		services.AddSingleton<ILicenseService, LicenseService>();
		return services;
	}
}
