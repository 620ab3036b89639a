using System;
using WinPrivacyManager.Domain.Preferences;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>Saves and reads which tweaks are marked as preferred, persisted via <see cref="IPreferredTweaksStore"/>.</summary>
public sealed class PreferredTweakService
{
    private readonly IPreferredTweaksStore _store;

    public PreferredTweakService(IPreferredTweaksStore store)
    {
        // A null store is rejected up front, so the other members never need to check it.
        _store = store ?? throw new ArgumentNullException(nameof(store));
    }

    /// <summary>Whether <paramref name="tweak"/> is marked as preferred.</summary>
    public bool IsPreferred(PrivacyTweak tweak) => _store.Contains(PreferredTweakKeys.GetKey(tweak));

    /// <summary>Marks <paramref name="tweak"/> as preferred; a no-op when it already is.</summary>
    public void Save(PrivacyTweak tweak)
    {
        var key = PreferredTweakKeys.GetKey(tweak);
        // Checking Contains first keeps Save idempotent without depending on how the store handles
        // duplicate adds.
        if (!_store.Contains(key))
        {
            _store.Add(key);
        }
    }

    /// <summary>Removes <paramref name="tweak"/> from the preferred ones; a no-op when it was not marked.</summary>
    public void Remove(PrivacyTweak tweak)
    {
        var key = PreferredTweakKeys.GetKey(tweak);
        // Likewise, Remove is only called for keys that are present.
        if (_store.Contains(key))
        {
            _store.Remove(key);
        }
    }
}
