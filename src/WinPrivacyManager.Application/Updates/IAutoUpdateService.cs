/*
 * Start plus two events, one carrying an int and one carrying a string payload.
 */
namespace WinPrivacyManager.Application.Updates;

public interface IAutoUpdateService
{
    event EventHandler<int>? DownloadProgressChanged;

    event EventHandler<string>? UpdateReadyToInstall;

    void Start();
}
