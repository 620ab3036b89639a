namespace WinPrivacyManager.Domain.Tweaks;

/// <summary>
/// Defines how a tweak should be reverted when toggled off.
/// </summary>
public enum RevertMode
{
    /// <summary>
    /// Sets the registry value to its default value.
    /// </summary>
    SetDefault = 0,

    /// <summary>
    /// Deletes the registry value.
    /// </summary>
    DeleteValue = 1,

    /// <summary>
    /// Deletes the registry value; ignores missing value name.
    /// </summary>
    DeleteValueIgnoreMissing = 2
}
