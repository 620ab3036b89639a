/*
 * Three awaitable startup notices, plus an activation prompt that returns a bool result.
 */
namespace WinPrivacyManager.Application.Startup;

public interface IStartupUi
{
    Task ShowUnsupportedWindowsAsync();

    Task ShowAdministratorRequiredAsync();

    Task ShowLicenseNotConfiguredAsync();

    Task<bool> ShowActivationAsync();
}
