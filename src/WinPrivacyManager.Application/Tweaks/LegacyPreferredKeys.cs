using System;
using System.Collections.Generic;
using System.Linq;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>
/// Converts preferred-tweak keys saved in the 1.x key style into current setting ids.
/// </summary>
/// <remarks>
/// <para>The 1.x key of a setting was derived from its first registry target
/// (<c>Path__Value</c>); the current storage uses the stable setting id instead.</para>
/// </remarks>
public static class LegacyPreferredKeys
{
    /// <summary>
    /// The 1.x key of <paramref name="tweak"/>, or <c>null</c> for one that never
    /// produced an 1.x key (see <see cref="NeverStoredInLegacy"/>).
    /// </summary>
    public static string? TryGetLegacyKey(PrivacyTweak tweak)
    {
        ArgumentNullException.ThrowIfNull(tweak);
        // Ids in NeverStoredInLegacy get null instead of a key; any other tweak needs at least one
        // target, because LegacyKeyOf reads Targets[0].
        return NeverStoredInLegacy.Contains(tweak.Id) ? null : LegacyKeyOf(tweak);
    }

    /// <summary>
    /// The current ids that correspond to a 1.x key; empty when the key matches nothing.
    /// </summary>
    public static IReadOnlyList<string> MapToIds(string legacyKey)
    {
        ArgumentNullException.ThrowIfNull(legacyKey);
        // Several settings can share their first target, so one 1.x key may yield more than one
        // id. The array returned is the shared table entry.
        return Map.TryGetValue(legacyKey, out var ids) ? ids : [];
    }

    /// <summary>
    /// Maps a batch of 1.x keys to current ids. Duplicates are removed; keys that match
    /// nothing land in <see cref="PreferredKeyConversion.Dropped"/>.
    /// </summary>
    public static PreferredKeyConversion Convert(IEnumerable<string> keys)
    {
        ArgumentNullException.ThrowIfNull(keys);
        var converted = new List<string>();
        var seen = new HashSet<string>(StringComparer.Ordinal);
        var dropped = new List<string>();

        foreach (var key in keys)
        {
            // Keys already in new-id form are taken over unchanged.
            if (KnownIds.Contains(key))
            {
                // Ids are compared ordinally. The first occurrence fixes the output order, and
                // later repeats are skipped.
                if (seen.Add(key))
                {
                    converted.Add(key);
                }

                continue;
            }

            // Only keys that are not already current ids reach the 1.x table.
            var ids = MapToIds(key);
            if (ids.Count == 0)
            {
                // Dropped keys are not deduplicated; a key that is repeated in the input is listed
                // once per occurrence.
                dropped.Add(key);
                continue;
            }

            foreach (var id in ids)
            {
                // The same set covers both branches, so an id given directly and again through an
                // 1.x key is emitted once.
                if (seen.Add(id))
                {
                    converted.Add(id);
                }
            }
        }

        return new PreferredKeyConversion(converted, dropped);
    }

    /// <summary>Separator of the 1.x key style: <c>Targets[0].KeyPath__Targets[0].ValueName</c>.</summary>
    private const string Separator = "__";

    /// <summary>
    /// The ten settings that never had an 1.x key (no favorite could be saved for them).
    /// </summary>
    public static IReadOnlySet<string> NeverStoredInLegacy { get; } = new HashSet<string>(StringComparer.Ordinal)
    {
        "OtherDevices",
        "DisableCortana",
        "DisableFeedback",
        "DisableTelemetry",
        "DisableTimeline",
        "DisableTips",
        "DisableTipsLockScreen",
        "HandwritingData",
        "InventoryCollector",
        "SuggestedApps",
    };

    /// <summary>Every current setting id.</summary>
    internal static IReadOnlySet<string> KnownIds { get; } =
        TweakDefinitions.All.Select(t => t.Id).ToHashSet(StringComparer.Ordinal);

    /// <summary>The 1.x key table, derived from the current definitions.</summary>
    private static readonly Dictionary<string, string[]> Map = TweakDefinitions.All
        .Where(t => !NeverStoredInLegacy.Contains(t.Id))
        .GroupBy(LegacyKeyOf, StringComparer.Ordinal)
        .ToDictionary(group => group.Key, group => group.Select(t => t.Id).ToArray(), StringComparer.Ordinal);

    /// <summary>
    /// Builds, for example, KeyPath "A\B" and ValueName "V" into "A\B__V".
    /// </summary>
    private static string LegacyKeyOf(PrivacyTweak tweak)
    {
        var target = tweak.Targets[0];
        return target.KeyPath + Separator + target.ValueName;
    }
}
