using System.Collections.Generic;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>
/// Converts preferred-tweak keys that were saved in 1.x (<c>KeyPath__ValueName</c>) into
/// current setting ids. <paramref name="Dropped"/> are keys that match nothing — they are
/// not carried over.
/// </summary>
public sealed record PreferredKeyConversion(
    IReadOnlyList<string> Keys, IReadOnlyList<string> Dropped);
