/*
 * Backs the info page. Loading reads the license info, converts it to a display form using the
 * time provider, formats it into LicenseText, and then refreshes the shared footer. Other commands
 * open the EULA modal or a browser link. Activation opens the activation dialog and waits for it
 * to close. It then refreshes the footer and reloads the status, so the page reflects any change.
 * Load failures other than cancellation are reported and replaced by an unknown-status text.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>Info-Seite: Lizenzstatus + Aktivieren, EULA/Kontakt/Datenschutz-Links.</summary>
public sealed partial class InfoViewModel : ObservableObject
{
    private readonly ILicenseService _license;
    private readonly TimeProvider _timeProvider;
    private readonly IViewNavigation _navigation;
    private readonly IBrowserLauncher _browser;
    private readonly LizenzFooterViewModel _footer;
    private readonly IErrorReporter _errorReporter;

    public InfoViewModel(
        ILicenseService license,
        TimeProvider timeProvider,
        IViewNavigation navigation,
        IBrowserLauncher browser,
        LizenzFooterViewModel footer,
        IErrorReporter errorReporter)
    {
        ArgumentNullException.ThrowIfNull(license);
        ArgumentNullException.ThrowIfNull(timeProvider);
        ArgumentNullException.ThrowIfNull(navigation);
        ArgumentNullException.ThrowIfNull(browser);
        ArgumentNullException.ThrowIfNull(footer);
        ArgumentNullException.ThrowIfNull(errorReporter);

        _license = license;
        _timeProvider = timeProvider;
        _navigation = navigation;
        _browser = browser;
        _footer = footer;
        _errorReporter = errorReporter;
    }

    public string Title => UiTexts.PageInfoTitle;

    public string CopyrightText => UiTexts.InfoCopyright;

    /// <summary>
    /// Shows the checking text until the first load completes or fails.
    /// </summary>
    [ObservableProperty]
    public partial string LicenseText { get; private set; } = UiTexts.InfoLicenseChecking;

    /// <summary>Formatiert den Lizenzstatus zum Anzeigetext.</summary>
    public static string FormatLicenseText(LicenseInfoDisplay display)
    {
        ArgumentNullException.ThrowIfNull(display);

        // Cases are tried in order. ValidUntil with a date shows that date in the current culture.
        // ValidUntil without a date falls through to the plain valid text. Invalid has its own
        // text, and any other kind reads as not activated.
        return display.Kind switch
        {
            LicenseInfoDisplayKind.ValidUntil when display.ValidUntilLocal is { } until => string.Format(
                CultureInfo.CurrentCulture, UiTexts.InfoLicenseValidUntil, until),
            LicenseInfoDisplayKind.ValidUntil or LicenseInfoDisplayKind.Valid => UiTexts.InfoLicenseValid,
            LicenseInfoDisplayKind.Invalid => UiTexts.InfoLicenseInvalid,
            _ => UiTexts.InfoLicenseNotActivated,
        };
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Cancellation is excluded from the catch below and propagates to the caller.
        try
        {
            var info = await _license.GetInfoAsync().ConfigureAwait(true);
            // The footer refresh that follows runs only after formatting succeeds. On failure the
            // footer keeps its previous state.
            LicenseText = FormatLicenseText(LicenseInfoDisplay.From(info, _timeProvider));
            // Footer immer zeitgleich mit der Info-Seite aktualisieren.
            _footer.Refresh();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Fehler melden und statt einer leeren / irreführenden Anzeige einen sichtbaren Hinweis zeigen.
            _errorReporter.Report(ex, "Info/Lizenz");
            // The error is reported under its context label first. The page then shows the
            // unknown-status text instead of whatever LicenseText held before.
            LicenseText = UiTexts.InfoLicenseUnknown;
        }
    }

    [RelayCommand]
    private Task ShowEulaAsync() => _navigation.ShowEulaAsync();

    [RelayCommand]
    private void OpenPrivacy() => _browser.Open(AppLinks.Privacy);

    [RelayCommand]
    private void OpenContact() => _browser.Open(AppLinks.Contact);

    [RelayCommand]
    private async Task ActivateAsync()
    {
        // Awaited so the follow-up steps run only after the activation dialog closes. The footer
        // is refreshed here as well, so it updates even when the reload that follows fails.
        await _navigation.ShowActivationAsync().ConfigureAwait(true);
        _footer.Refresh();
        await LoadAsync().ConfigureAwait(true);
    }
}
