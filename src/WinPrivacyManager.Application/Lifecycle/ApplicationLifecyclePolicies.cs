/*
 * Holds two separate helpers: a rule that asks for close confirmation only when the session isn't
 * ending and exit wasn't already confirmed, and a tracker that records a session end from window
 * messages.
 */
namespace WinPrivacyManager.Application.Lifecycle;

public static class CloseRequestPolicy
{
    public static bool RequiresConfirmation(
        bool sessionEnding,
        bool exitAlreadyConfirmed)
    {
        return !sessionEnding && !exitAlreadyConfirmed;
    }
}

public sealed class SessionEndTracker
{
    public const uint WmQueryEndSession = 0x0011;
    public const uint WmEndSession = 0x0016;

    private volatile bool _sessionEnding;

    public bool IsSessionEnding => _sessionEnding;

    public void HandleWindowMessage(uint message, nint wParam)
    {
        switch (message)
        {
            case WmQueryEndSession:
                // Kündigt an, dass Windows herunterfährt; der Vorgang kann
                // anschließend noch fehlschlagen, deshalb wird nur das Flag gesetzt.
                _sessionEnding = true;
                break;

            case WmEndSession:
                // A nonzero wParam means the session really ends. Zero means the shutdown was
                // cancelled, so the flag is cleared again.
                _sessionEnding = wParam != 0;
                break;
        }
    }
}
