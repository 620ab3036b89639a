/*
 * Builds the MAUI app host. It applies the culture first, then registers fonts, WinUI lifecycle
 * hooks and the service graph, and builds the app. When Windows launches the app, a handler is
 * attached that sends unhandled WinUI exceptions to the error reporter resolved from the running
 * container. Each native window that is created gets its title-bar buttons and background colored
 * from app resources, and is then handed to the tray service and the close guard.
 */
using System;
using CommunityToolkit.Maui;
using Microsoft.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using WinPrivacyManager.Application;
using WinPrivacyManager.Infrastructure;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.WinUI;
using WinAppSDKWindow = Microsoft.UI.Xaml.Window;

namespace WinPrivacyManager.UI;

public static class MauiProgram
{
    /// <summary>
    /// Steuert die Lizenzprüfung beim Start:
    /// true = Prüfung wird übersprungen.
    /// </summary>
    private const bool SkipLicenseCheck = false;

    /// <summary>
    /// Steuert die Updateprüfung:
    /// true = Prüfung aktiv; false = Prüfung aus.
    /// </summary>
    private const bool UpdateCheckEnabled = true;

    public static MauiApp CreateMauiApp()
    {
        // Vor dem Builder: Sprachkultur für die gesamte App.
        AppCulture.Apply();

        var builder = MauiApp.CreateBuilder();

        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                // This alias contains a space, unlike the other two, so markup must reference it
                // exactly as "Material Symbols".
                fonts.AddFont("MaterialSymbols-Regular.ttf", "Material Symbols");
            })
            .ConfigureLifecycleEvents(events => events.AddWindows(windows => windows
                .OnLaunched((application, _) =>
                {
                    // The handler is attached in OnLaunched because the WinUI application object
                    // only exists from that point on.
                    application.UnhandledException += OnWinUiUnhandledException;
                })
                .OnWindowCreated(ConfigureWindow)));

        // The options are registered as a ready-made instance, so the constant's value is fixed
        // when the app is built.
        builder.Services.AddSingleton(new Application.Updates.UpdateOptions(UpdateCheckEnabled));

        builder.Services.AddInfrastructure().AddApplication();
        RegisterPlatformServices(builder.Services);
        RegisterStartup(builder.Services);
        RegisterPages(builder.Services);

        return builder.Build();
    }

    private static void RegisterPlatformServices(IServiceCollection services)
    {
        services.AddSingleton<Services.IUserDialogs, Win32UserDialogs>();
        services.AddSingleton<Services.IPageNavigator, Services.PageNavigator>();
        services.AddSingleton<Services.IViewNavigation, Services.ModalPageService>();
        services.AddSingleton<Services.IEulaTextProvider, Services.MauiEulaTextProvider>();
        services.AddSingleton<Services.TweakDashboardService>();
        services.AddSingleton<Services.ITrayService, WindowsTrayService>();
        services.AddSingleton<WindowCloseGuard>();
    }

    private static void RegisterStartup(IServiceCollection services)
    {
        services.AddSingleton(new Application.Startup.StartupOptions(SkipLicenseCheck));
        services.AddSingleton<Application.Startup.IStartupUi, Services.MauiStartupUi>();
        services.AddSingleton<Application.Startup.StartupSequence>();
        services.AddSingleton<Services.MonitorAlertService>();
        services.AddSingleton<Services.AppStartupController>();
    }

    private static void RegisterPages(IServiceCollection services)
    {
        services.AddSingleton<AppShell>();
        services.AddSingleton<ViewModels.LizenzFooterViewModel>();
        services.AddSingleton<Pages.UebersichtPage>();
        services.AddSingleton<ViewModels.UebersichtViewModel>();
        services.AddSingleton<Pages.EinstellungenPage>();
        services.AddSingleton<ViewModels.EinstellungenViewModel>();
        services.AddSingleton<Pages.InfoPage>();
        services.AddSingleton<ViewModels.InfoViewModel>();
        // Transient registrations give a new page or view model on each resolution, while the
        // singletons above keep their state for the app's lifetime.
        services.AddTransient<Pages.StartupPage>();
        services.AddTransient<Pages.EinstellungenListePage>();
        services.AddTransient<ViewModels.EinstellungenListeViewModel>();
        services.AddTransient<Pages.ErgebnisPage>();
        services.AddTransient<ViewModels.ErgebnisViewModel>();
        services.AddTransient<Pages.LizenzAktivierungPage>();
        services.AddTransient<ViewModels.LizenzAktivierungViewModel>();
        services.AddTransient<Pages.EulaPage>();
        services.AddTransient<ViewModels.EulaViewModel>();
    }

    /// <summary>Sicherheitsnetz für WinUI-Dispatcherausnahmen.</summary>
    private static void OnWinUiUnhandledException(
        object sender,
        Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
    {
        // The reporter is looked up at the moment the exception occurs. If there is no current
        // platform application or no registered reporter, the method returns without setting
        // Handled, so WinUI's default handling goes ahead.
        var reporter = (IPlatformApplication.Current?.Services)?
            .GetService<Application.Diagnostics.IErrorReporter>();
        if (reporter is null)
        {
            return;
        }
        try
        {
            // This blocks the UI thread for at most TerminatingWait. A timed Wait returns false
            // instead of throwing, so a slow report is simply abandoned. A faulted report surfaces
            // as AggregateException and a disposed container as ObjectDisposedException, and both
            // are swallowed.
            reporter
                .ReportAsync(e.Exception, "WinUI.UnhandledException")
                .Wait(Application.Diagnostics.GlobalExceptionReporting.TerminatingWait);
        }
        catch (Exception ex) when (ex is AggregateException or ObjectDisposedException)
        {
            // Meldung nur Best-Effort.
        }
    }

    private static void ConfigureWindow(WinAppSDKWindow window)
    {
        ArgumentNullException.ThrowIfNull(window);

        // Services can be null here. Then the tray and close-guard setup further down is skipped,
        // but the styling is still applied.
        var services = IPlatformApplication.Current?.Services;
        // With content extended into the title bar, the navigation background shows behind the
        // caption buttons, so every button state is colored below to match it.
        window.ExtendsContentIntoTitleBar = true;

        // Each key must exist in the app resources as a MAUI Color. A missing key, or a value of
        // another type, throws here and aborts the window setup.
        var navBg = ResourceColor("NavBackground");
        var navText = ResourceColor("NavTextSelected");
        var navHover = ResourceColor("NavItemHover");
        var navPressed = ResourceColor("NavItemPressed");
        var navInactive = ResourceColor("NavText");

        var titleBar = window.AppWindow.TitleBar;
        titleBar.ButtonBackgroundColor = navBg;
        titleBar.ButtonForegroundColor = navText;
        titleBar.ButtonHoverBackgroundColor = navHover;
        titleBar.ButtonHoverForegroundColor = navText;
        titleBar.ButtonPressedBackgroundColor = navPressed;
        titleBar.ButtonPressedForegroundColor = navText;
        titleBar.ButtonInactiveBackgroundColor = navBg;
        // The inactive foreground uses NavText rather than the selected-text color, so an
        // unfocused window's buttons look different.
        titleBar.ButtonInactiveForegroundColor = navInactive;

        var navBrush = new Microsoft.UI.Xaml.Media.SolidColorBrush(navBg);
        // Only Panel or Control roots get the background; any other kind of root content is left
        // as it is.
        switch (window.Content)
        {
            case Panel panel:
                panel.Background = navBrush;
                break;
            case Control control:
                control.Background = navBrush;
                break;
        }

        services?.GetService<Services.ITrayService>()?.Initialize(window);
        services?.GetService<WindowCloseGuard>()?.Initialize(window);
    }

    private static Windows.UI.Color ResourceColor(string key)
    {
        // The null-forgiving operators assume Application.Current is set and the entry is
        // non-null. A null entry would make ToWindowsColor throw ArgumentNullException.
        var color = (Microsoft.Maui.Graphics.Color)Microsoft.Maui.Controls.Application.Current!
            .Resources[key]!;
        return color.ToWindowsColor();
    }
}

/// <summary>
/// Converts MAUI colors into the WinRT color struct that the WinUI title bar and brushes use.
/// </summary>
public static class ColorExtensions
{
    public static Windows.UI.Color ToWindowsColor(this Microsoft.Maui.Graphics.Color mauiColor)
    {
        ArgumentNullException.ThrowIfNull(mauiColor);
        // Each channel is taken as a 0–1 float, scaled to 0–255 and rounded with Math.Round's
        // default to-even mode. For example, Alpha 0.5 gives 127.5, which rounds to 128, and Red
        // 1.0 gives 255.
        return new Windows.UI.Color
        {
            A = (byte)Math.Round(mauiColor.Alpha * 255f),
            R = (byte)Math.Round(mauiColor.Red * 255f),
            G = (byte)Math.Round(mauiColor.Green * 255f),
            B = (byte)Math.Round(mauiColor.Blue * 255f)
        };
    }
}
