/*
 * Holds one row of the settings list: a tweak's title and its info text.
 */
namespace WinPrivacyManager.UI.ViewModels;

public sealed record SettingsListItem(string Title, string Info);
