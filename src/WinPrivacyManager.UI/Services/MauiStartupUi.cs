/*
 * Shows each startup notice as a plain message box with a localized title and text through the
 * dialog layer. The notice methods return an already completed task because nothing from the
 * dialog call is awaited. Only activation is handed to the view navigation, whose task carries the
 * yes/no result back to the startup sequence.
 */
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.UI.Localization;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Startdialoge ueber die plattformunabhaengige Dialogschicht und die Navigation.
/// </summary>
public sealed class MauiStartupUi(IUserDialogs dialogs, IViewNavigation viewNavigation): IStartupUi {
    private readonly IUserDialogs _dialogs = dialogs ?? throw new ArgumentNullException(nameof(dialogs));
    private readonly IViewNavigation _viewNavigation = viewNavigation ?? throw new ArgumentNullException(nameof(viewNavigation));

    public Task ShowUnsupportedWindowsAsync() {
        _dialogs.ShowInformation(UiTexts.AppTitle, UiTexts.StartupUnsupportedWindows);
        return Task.CompletedTask;
    }

    public Task ShowAdministratorRequiredAsync() {
        _dialogs.ShowWarning(UiTexts.AppTitle, UiTexts.StartupAdministratorRequired);
        return Task.CompletedTask;
    }

    public Task ShowLicenseNotConfiguredAsync() {
        _dialogs.ShowWarning(UiTexts.AppTitle, UiTexts.StartupLicenseNotConfigured);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The bool comes straight from the navigation layer. With ModalPageService, it is the
    /// activation page's completion signal, and the page is already closed by then.
    /// </summary>
    public Task<bool> ShowActivationAsync() => _viewNavigation.ShowActivationAsync();
}
