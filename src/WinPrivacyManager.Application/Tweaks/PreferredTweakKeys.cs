using System;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>
/// Derives stable storage keys for tweaks from their identity — never the list or tree position,
/// which changes whenever a setting is added or removed.
/// </summary>
public static class PreferredTweakKeys
{
    /// <summary>The storage key of <paramref name="tweak"/>: its stable <see cref="PrivacyTweak.Id"/>.</summary>
    public static string GetKey(PrivacyTweak tweak)
    {
        ArgumentNullException.ThrowIfNull(tweak);
        // Written keys are setting ids, so IsKnownKey recognises them without going through the
        // 1.x conversion. A null tweak throws here.
        return tweak.Id;
    }

    /// <summary>
    /// Whether <paramref name="key"/> is the 2.0 storage style — a stable setting id, from
    /// preferences and exports of 2.x — as opposed to an 1.x key that still needs
    /// conversion (see <see cref="LegacyPreferredKeys"/>).
    /// </summary>
    public static bool IsKnownKey(string key) => LegacyPreferredKeys.KnownIds.Contains(key);
}
