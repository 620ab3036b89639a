namespace WinPrivacyManager.Application.Tweaks;

/// <summary>Tweak counts for the group headers: available, currently active, and not yet active.</summary>
public sealed record TweakCounts(int Total, int Active, int Missing);
