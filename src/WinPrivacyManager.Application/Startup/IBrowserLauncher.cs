/*
 * One Open method takes a URL string; implementers decide how it is opened.
 */
namespace WinPrivacyManager.Application.Startup;

public interface IBrowserLauncher
{
    void Open(string url);
}
