using System;
using System.Collections.Generic;
using System.Linq;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>UI-facing catalog: the groups, their order, and the counts derived from them.</summary>
public static class TweakCatalog
{
    /// <summary>All known settings in their fixed order within their group.</summary>
    public static IReadOnlyList<PrivacyTweak> All => TweakDefinitions.All;

    /// <summary>Group headers in their fixed order.</summary>
    public static IReadOnlyList<string> GroupOrder => TweakDefinitions.GroupOrder;

    /// <summary>
    /// Groups the tweaks available on <paramref name="version"/> by their stored Group under the
    /// fixed GroupOrder headers; headers without tweaks are suppressed — without any I/O.
    /// </summary>
    public static IReadOnlyList<TweakGroup> GetTree(WindowsVersionInfo version)
    {
        ArgumentNullException.ThrowIfNull(version);
        var groups = new List<TweakGroup>();
        foreach (var name in GroupOrder)
        {
            // per group kept in list order
            var members = All.Where(t => t.Group == name && t.Availability.IsAvailable(version)).ToArray();
            // Headers with no tweak available on this version are skipped. Tweaks whose Group is
            // missing from GroupOrder never appear in the tree.
            if (members.Length > 0)
            {
                groups.Add(new TweakGroup(name, members));
            }
        }

        return groups;
    }

    /// <summary>Title of the root node, with the Windows ReleaseId.</summary>
    public static string GetRootTitle(WindowsVersionInfo version)
    {
        ArgumentNullException.ThrowIfNull(version);
        return $"Windows 10 Einstellungen ({version.ReleaseId})";
    }

    /// <summary>Counts how many of <paramref name="tweaks"/> are currently active, for group headers.</summary>
    public static TweakCounts Count(IEnumerable<PrivacyTweak> tweaks, TweakExecutor executor)
    {
        ArgumentNullException.ThrowIfNull(tweaks);
        ArgumentNullException.ThrowIfNull(executor);
        var total = 0;
        var active = 0;
        foreach (var tweak in tweaks)
        {
            // Tweaks are enumerated once, and IsActive is called exactly once per tweak.
            total++;
            if (executor.IsActive(tweak))
            {
                active++;
            }
        }

        // Missing is derived rather than counted; for example, 7 tweaks with 3 active give (7, 3,
        // 4). An empty input gives (0, 0, 0).
        return new TweakCounts(total, active, total - active);
    }

    /// <summary>
    /// Tweaks marked as recommended but not yet active.
    /// </summary>
    public static IReadOnlyList<PrivacyTweak> GetMissingRecommended(IEnumerable<PrivacyTweak> tweaks, TweakExecutor executor)
    {
        ArgumentNullException.ThrowIfNull(tweaks);
        ArgumentNullException.ThrowIfNull(executor);
        // ToArray evaluates IsActive now, so later enumeration neither queries the executor again
        // nor sees a changed state.
        return tweaks.Where(t => t.IsRecommended && !executor.IsActive(t)).ToArray();
    }
}
