namespace WinPrivacyManager.Domain.Tweaks;

/// <summary>
/// A privacy setting of the catalog: its registry targets and on which Windows builds it applies.
/// </summary>
/// <param name="Id">Stable id of the setting, also its storage key.</param>
/// <param name="Group">Group header the setting belongs to.</param>
/// <param name="Title">Display title of the setting.</param>
/// <param name="Info">Description of the setting.</param>
/// <param name="IsRecommended">Whether the setting is applied when optimizing.</param>
/// <param name="Targets">Registry values that make up the setting.</param>
/// <param name="Availability">Windows builds on which the setting applies.</param>
public sealed record PrivacyTweak(
    string Id,
    string Group,
    string Title,
    string Info,
    bool IsRecommended,
    IReadOnlyList<RegistryTarget> Targets,
    TweakAvailability Availability);
