namespace WinPrivacyManager.UI.Localization;

/// <summary>
/// Web addresses opened from the user interface.
/// </summary>
public static class AppLinks
{
    /// <summary>Privacy policy page.</summary>
    public const string Privacy = "https://vendor.example/datenschutz/";

    /// <summary>Contact page.</summary>
    public const string Contact = "https://vendor.example/contact/";

    /// <summary>License purchase page.</summary>
    public const string Purchase = "https://vendor.example/privacy-manager/kaufen";
}
