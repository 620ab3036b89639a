/*
 * A single bool query, IsAdministrator, that implementations answer for the running environment.
 */
namespace WinPrivacyManager.Application.Startup;

public interface IWindowsEnvironment
{
    bool IsAdministrator();
}
