using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Monitoring;

/// <summary>
/// Wird ausgelöst, wenn bevorzugte Tweaks von außen geändert wurden.
/// </summary>
public sealed class DeviationsDetectedEventArgs : EventArgs
{
    /// <param name="tweaks">Die abweichenden Tweaks.</param>
    public DeviationsDetectedEventArgs(IReadOnlyList<PrivacyTweak> tweaks)
    {
        // Rejects null so handlers can read Tweaks without a check; the list is stored as passed.
        Tweaks = tweaks ?? throw new ArgumentNullException(nameof(tweaks));
    }

    /// <summary>Die abweichenden Tweaks.</summary>
    public IReadOnlyList<PrivacyTweak> Tweaks { get; }
}
