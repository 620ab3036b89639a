/*
 * A single method takes the path of an installer to launch.
 */
namespace WinPrivacyManager.Application.Updates;

public interface IUpdateInstallerLauncher
{
    void LaunchAndExit(string installerPath);
}
