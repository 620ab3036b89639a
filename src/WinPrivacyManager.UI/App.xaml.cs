/*
 * Builds the app window around the StartupPage taken from the service provider, sets its title and
 * size limits, and waits until that page has loaded before it hands the window to the startup
 * controller.
 */
using WinPrivacyManager.UI.Pages;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI;

public partial class App : Microsoft.Maui.Controls.Application {
    private readonly IServiceProvider _services;

    public App(IServiceProvider services) {
        ArgumentNullException.ThrowIfNull(services);
        _services = services;
        InitializeComponent();
    }

    protected override Microsoft.Maui.Controls.Window CreateWindow(Microsoft.Maui.IActivationState? activationState) {
        var startupPage = (StartupPage)_services.GetService(typeof(StartupPage))!;
        var window = new Microsoft.Maui.Controls.Window(startupPage) {
            Title = Localization.UiTexts.AppTitle,
            Width = 1100,
            Height = 740,
            MinimumWidth = 900,
            MinimumHeight = 620,
        };

        // The handler starts as null so the lambda can refer to itself and unsubscribe on its
        // first run, so RunAsync runs only once even if Loaded fires again.
        EventHandler? onLoaded = null;
        onLoaded = async (_, _) =>
        {
            startupPage.Loaded -= onLoaded;
            var startupController = (AppStartupController)_services.GetService(typeof(AppStartupController))!;
            await startupController.RunAsync(window).ConfigureAwait(true);
        };
        startupPage.Loaded += onLoaded;

        return window;
    }
}
