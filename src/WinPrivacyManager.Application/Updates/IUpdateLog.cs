/*
 * Info and Error logging; the exception argument of Error is optional and defaults to null.
 */
namespace WinPrivacyManager.Application.Updates;

public interface IUpdateLog
{
    void Info(string message);

    void Error(string message, Exception? exception = null);
}
