using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application.UseCases;

/// <summary>Status one tweak in the OS currently has (read only, never compliance).</summary>
public sealed record TweakState(PrivacyTweak Tweak, bool IsActive);

/// <summary>The read result of a scan: the OS version, the tree, every tweak's state and the recommended tweaks that are not active.</summary>
public sealed record AnalysisResult(
	WindowsVersionInfo Version,
	string RootTitle,
	IReadOnlyList<TweakGroup> Tree,
	IReadOnlyList<TweakState> States,
	TweakCounts Counts,
	IReadOnlyList<PrivacyTweak> MissingRecommended)
{
	/// <summary>True when at least one recommended tweak is not in its target state.</summary>
	public bool IsMissingRecommended => MissingRecommended.Count > 0;
}
