using System.Collections.Generic;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>A header together with the ordered tweaks currently assigned to it.</summary>
public sealed record TweakGroup(string Name, IReadOnlyList<PrivacyTweak> Tweaks);
