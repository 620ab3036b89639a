namespace WinPrivacyManager.UI.Localization;

/// <summary>
/// German UI texts as one central definition: the views and view models of WinPrivacyManager.UI read
/// their strings from here, so the texts are defined exactly once and stay serviceable in one place.
/// </summary>
/// <remarks>
/// This class is a typed facade over <see cref="LocalizedStrings"/>: each property resolves its key
/// through the fixed de-DE satellite resources (<c>Strings.de-DE.resx</c>) instead of embedding a
/// literal in the code.
/// </remarks>
public static class UiTexts
{
    /// <summary>Window title of the application with version.</summary>
    public static string AppTitle => Get(nameof(AppTitle));

    /// <summary>Product name in the sidebar header.</summary>
    public static string BrandName => Get(nameof(BrandName));

    /// <summary>Product tag line in the sidebar header.</summary>
    public static string BrandSubtitle => Get(nameof(BrandSubtitle));

    /// <summary>Title of the error page that replaces the content area after a failed startup.</summary>
    public static string StartupFailed => Get(nameof(StartupFailed));

    /// <summary>Standard confirm caption of a message dialog.</summary>
    public static string ButtonClose => Get(nameof(ButtonClose));

    /// <summary>Cancel caption of a confirmation dialog.</summary>
    public static string ButtonCancel => Get(nameof(ButtonCancel));

    // === Navigation ==========================================================

    /// <summary>Navigation entry: system status overview.</summary>
    public static string NavOverview => Get(nameof(NavOverview));

    /// <summary>Subtitle of the overview entry.</summary>
    public static string NavOverviewSub => Get(nameof(NavOverviewSub));

    /// <summary>Navigation entry: settings areas.</summary>
    public static string NavSettings => Get(nameof(NavSettings));

    /// <summary>Subtitle of the settings entry.</summary>
    public static string NavSettingsSub => Get(nameof(NavSettingsSub));

    /// <summary>Navigation entry: license and legal notices.</summary>
    public static string NavInfo => Get(nameof(NavInfo));

    /// <summary>Subtitle of the information entry.</summary>
    public static string NavInfoSub => Get(nameof(NavInfoSub));

    // === License footer ======================================================

    /// <summary>Footer line: no license present.</summary>
    public static string FooterNotActivated => Get(nameof(FooterNotActivated));

    /// <summary>Prefix of a time-limited license: "License valid until ".</summary>
    public static string FooterActiveUntil => Get(nameof(FooterActiveUntil));

    /// <summary>Footer line: permanent license.</summary>
    public static string FooterActive => Get(nameof(FooterActive));

    /// <summary>Footer line: license is invalid.</summary>
    public static string FooterInvalid => Get(nameof(FooterInvalid));

    // === Page titles =========================================================

    /// <summary>Heading of the overview page.</summary>
    public static string PageOverviewTitle => Get(nameof(PageOverviewTitle));

    /// <summary>Heading of the settings page.</summary>
    public static string PageSettingsTitle => Get(nameof(PageSettingsTitle));

    /// <summary>Heading of the information page.</summary>
    public static string PageInfoTitle => Get(nameof(PageInfoTitle));

    /// <summary>Heading of the embedded settings-list page.</summary>
    public static string PageSettingsListTitle => Get(nameof(PageSettingsListTitle));

    /// <summary>Heading of the activation dialog page.</summary>
    public static string PageActivationTitle => Get(nameof(PageActivationTitle));

    /// <summary>Heading of the embedded EULA page.</summary>
    public static string PageEulaTitle => Get(nameof(PageEulaTitle));

    // === Startup error page ==================================================

    /// <summary>Startup error: Windows version not supported.</summary>
    public static string StartupUnsupportedWindows => Get(nameof(StartupUnsupportedWindows));

    /// <summary>Startup error: administrator rights missing.</summary>
    public static string StartupAdministratorRequired => Get(nameof(StartupAdministratorRequired));

    /// <summary>Startup error: license checking not configured.</summary>
    public static string StartupLicenseNotConfigured => Get(nameof(StartupLicenseNotConfigured));

    // === Tray and dialogs ====================================================

    /// <summary>Tray tooltip shown on hover over the tray icon.</summary>
    public static string TrayTooltip => Get(nameof(TrayTooltip));

    /// <summary>Tray balloon title shown when hiding to the tray.</summary>
    public static string TrayBalloonTitle => Get(nameof(TrayBalloonTitle));

    /// <summary>Tray balloon text explaining that the application stays running.</summary>
    public static string TrayBalloonText => Get(nameof(TrayBalloonText));

    /// <summary>Caption of the close confirmation dialog.</summary>
    public static string CloseConfirmTitle => Get(nameof(CloseConfirmTitle));

    /// <summary>Text of the close confirmation dialog.</summary>
    public static string CloseConfirmText => Get(nameof(CloseConfirmText));

    /// <summary>Caption of the monitor deviation notice.</summary>
    public static string MonitorDeviationTitle => Get(nameof(MonitorDeviationTitle));

    /// <summary>Text of the monitor deviation notice.</summary>
    public static string MonitorDeviationText => Get(nameof(MonitorDeviationText));

    // === Overview ============================================================

    /// <summary>Overview tile caption: all settings.</summary>
    public static string OverviewTotalCaption => Get(nameof(OverviewTotalCaption));

    /// <summary>Overview tile caption: settings already active.</summary>
    public static string OverviewActiveCaption => Get(nameof(OverviewActiveCaption));

    /// <summary>Overview tile caption: settings still missing.</summary>
    public static string OverviewMissingCaption => Get(nameof(OverviewMissingCaption));

    /// <summary>Action button: apply all recommended settings.</summary>
    public static string OverviewOptimize => Get(nameof(OverviewOptimize));

    /// <summary>Top banner: every setting is already applied.</summary>
    public static string OverviewStatusGood => Get(nameof(OverviewStatusGood));

    /// <summary>Top banner: recommended settings are still missing.</summary>
    public static string OverviewStatusBad => Get(nameof(OverviewStatusBad));

    /// <summary>Action button: show the details of the settings.</summary>
    public static string OverviewShowDetails => Get(nameof(OverviewShowDetails));

    /// <summary>Disclosure caption: active settings.</summary>
    public static string OverviewActiveListTitle => Get(nameof(OverviewActiveListTitle));

    /// <summary>Disclosure caption: missing settings.</summary>
    public static string OverviewMissingListTitle => Get(nameof(OverviewMissingListTitle));

    /// <summary>Error text when the system scan fails.</summary>
    public static string AnalysisFailed => Get(nameof(AnalysisFailed));

    // === Settings ============================================================

    /// <summary>Button caption: apply the selection.</summary>
    public static string SettingsApply => Get(nameof(SettingsApply));

    /// <summary>Button caption: restart the scan.</summary>
    public static string SettingsAnalyze => Get(nameof(SettingsAnalyze));

    /// <summary>Error text when applying the selection is aborted.</summary>
    public static string SettingsApplyError => Get(nameof(SettingsApplyError));

    /// <summary>Caption for collapsing a settings group.</summary>
    public static string SettingsCollapse => Get(nameof(SettingsCollapse));

    /// <summary>Caption for expanding a settings group.</summary>
    public static string SettingsExpand => Get(nameof(SettingsExpand));

    /// <summary>Column header of the embedded settings list.</summary>
    public static string SettingsListColumn => Get(nameof(SettingsListColumn));

    /// <summary>Empty text of the embedded settings list.</summary>
    public static string SettingsListEmpty => Get(nameof(SettingsListEmpty));

    // === Result ==============================================================

    /// <summary>Heading of the result view.</summary>
    public static string ResultTitle => Get(nameof(ResultTitle));

    /// <summary>Confirm caption of the result view.</summary>
    public static string ResultDone => Get(nameof(ResultDone));

    // === Information =========================================================

    /// <summary>Information text: license status is still being checked.</summary>
    public static string InfoLicenseChecking => Get(nameof(InfoLicenseChecking));

    /// <summary>Information text: no license present.</summary>
    public static string InfoLicenseNotActivated => Get(nameof(InfoLicenseNotActivated));

    /// <summary>Prefix of a time-limited license: "Valid until ".</summary>
    public static string InfoLicenseValidUntil => Get(nameof(InfoLicenseValidUntil));

    /// <summary>Information text: permanent license.</summary>
    public static string InfoLicenseValid => Get(nameof(InfoLicenseValid));

    /// <summary>Information text: license is invalid.</summary>
    public static string InfoLicenseInvalid => Get(nameof(InfoLicenseInvalid));

    /// <summary>Information text: license result has no concrete state.</summary>
    public static string InfoLicenseUnknown => Get(nameof(InfoLicenseUnknown));

    /// <summary>Label of the EULA link.</summary>
    public static string InfoEula => Get(nameof(InfoEula));

    /// <summary>Label of the privacy policy link.</summary>
    public static string InfoPrivacy => Get(nameof(InfoPrivacy));

    /// <summary>Label of the contact link.</summary>
    public static string InfoContact => Get(nameof(InfoContact));

    /// <summary>Label of the activation button.</summary>
    public static string InfoActivation => Get(nameof(InfoActivation));

    /// <summary>Copyright line of the information page.</summary>
    public static string InfoCopyright => Get(nameof(InfoCopyright));

    // === Activation ==========================================================

    /// <summary>Headline of the activation view.</summary>
    public static string ActivationHeading => Get(nameof(ActivationHeading));

    /// <summary>Label above the serial input.</summary>
    public static string ActivationSerialLabel => Get(nameof(ActivationSerialLabel));

    /// <summary>Placeholder of the serial input.</summary>
    public static string ActivationSerialPlaceholder => Get(nameof(ActivationSerialPlaceholder));

    /// <summary>Prefix of the license status line.</summary>
    public static string ActivationStatusLabel => Get(nameof(ActivationStatusLabel));

    /// <summary>License status: valid.</summary>
    public static string ActivationStatusActive => Get(nameof(ActivationStatusActive));

    /// <summary>License status: not activated.</summary>
    public static string ActivationStatusInactive => Get(nameof(ActivationStatusInactive));

    /// <summary>Button caption: check and save the entered license.</summary>
    public static string ActivationActivate => Get(nameof(ActivationActivate));

    /// <summary>Button caption: continue after a valid license.</summary>
    public static string ActivationProceed => Get(nameof(ActivationProceed));

    /// <summary>Button caption: open the license purchase page.</summary>
    public static string ActivationPurchase => Get(nameof(ActivationPurchase));

    /// <summary>Button caption: remove the stored license.</summary>
    public static string ActivationReset => Get(nameof(ActivationReset));

    /// <summary>Caption of the note for an empty license field.</summary>
    public static string ActivationEmptyTitle => Get(nameof(ActivationEmptyTitle));

    /// <summary>Text of the note for an empty license field.</summary>
    public static string ActivationEmptyText => Get(nameof(ActivationEmptyText));

    /// <summary>Caption of the rejection note for an invalid serial.</summary>
    public static string ActivationInvalidTitle => Get(nameof(ActivationInvalidTitle));

    /// <summary>Text of the rejection note for an invalid serial.</summary>
    public static string ActivationInvalidText => Get(nameof(ActivationInvalidText));

    /// <summary>Text of the offline note.</summary>
    public static string ActivationOfflineText => Get(nameof(ActivationOfflineText));

    // === EULA ================================================================

    /// <summary>Error text when the EULA cannot be loaded.</summary>
    public static string EulaLoadFailed => Get(nameof(EulaLoadFailed));

    /// <summary>Resolves a key through the central resource lookup; kept as the single delegation target of this facade.</summary>
    private static string Get(string key) => LocalizedStrings.Get(key);
}
