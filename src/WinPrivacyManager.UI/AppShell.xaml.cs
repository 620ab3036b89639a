/*
 * Hosts a sidebar of three navigation entries and a license footer bound to the injected view
 * model, and keeps each entry's selected state in step with the current shell route after every
 * navigation. Each size change rescales the nav entries by rewriting app-wide resource values so
 * the sidebar fits the window height. After the handler attaches and after each navigation, the
 * WinUI NavigationView back button is collapsed. Failed navigation is written to the trace instead
 * of being rethrown.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.UI.Xaml.Controls;
using MauiShell = Microsoft.Maui.Controls.Shell;
using ShellNavigatedEventArgs = Microsoft.Maui.Controls.ShellNavigatedEventArgs;
using WinPrivacyManager.UI.Controls;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI;

public partial class AppShell : MauiShell
{
    // Untergrenze der Skalierung: unterhalb dieser Größe wirkt die Sidebar zu gedrungen.
    private const double MinNavScale = 0.62;
    /// <summary>
    /// Unscaled item height; at the minimum scale an item becomes 64 × 0.62 ≈ 39.7.
    /// </summary>
    private const double BaseNavItemHeight = 64;

    // Änderung der Ressourcenwerte feuert wieder SizeChanged – das fängt diese Wache ab.
    private bool _isRescalingNav;

    public AppShell(LizenzFooterViewModel footerViewModel)
    {
        ArgumentNullException.ThrowIfNull(footerViewModel);

        InitializeComponent();
        LicenseFooter.BindingContext = footerViewModel;
        UpdateSidebarSelection();
        Navigated += (_, _) => UpdateSidebarSelection();
        SizeChanged += (_, _) => ApplyResponsiveNavScale();
    }

    /// <summary>
    /// An async void handler cannot pass exceptions to a caller, so NavigateToSectionAsync catches
    /// them.
    /// </summary>
    private async void OnNavOverviewTapped(object? sender, EventArgs e)
    {
        await NavigateToSectionAsync(AppRoutes.Overview);
    }

    private async void OnNavSettingsTapped(object? sender, EventArgs e)
    {
        await NavigateToSectionAsync(AppRoutes.Settings);
    }

    private async void OnNavInfoTapped(object? sender, EventArgs e)
    {
        await NavigateToSectionAsync(AppRoutes.Info);
    }

    private async Task NavigateToSectionAsync(string route)
    {
        try
        {
            await GoToAsync(AppRoutes.Absolute(route));
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine($"[Shell] Navigation zu '{route}' fehlgeschlagen: {ex.Message}");
        }
    }

    private void UpdateSidebarSelection()
    {
        // A null CurrentItem counts as Overview; any other unknown route leaves all three entries
        // unselected.
        var route = CurrentItem?.Route ?? AppRoutes.Overview;
        NavOverview.IsSelected = route == AppRoutes.Overview;
        NavSettings.IsSelected = route == AppRoutes.Settings;
        NavInfo.IsSelected = route == AppRoutes.Info;
    }

    // Skaliert die Nav-Einträge so, dass sie zusammen mit Kopf und Lizenz-Fußleiste in
    // die Fensterhöhe passen.
    private void ApplyResponsiveNavScale()
    {
        if (_isRescalingNav || Height <= 0)
        {
            return; // -1 = noch nicht gemessen
        }

        _isRescalingNav = true;
        try
        {
            var navAvailable = Height - LicenseFooter.Height;
            // Reset to full scale first so the measurement below gives the natural height, not one
            // shrunk by an earlier pass.
            SetNavScale(1d);
            var naturalHeight = NavStack.Measure(FlyoutWidth, double.PositiveInfinity).Height;
            if (naturalHeight <= 0)
            {
                return;
            }

            // Example: Height 700 and footer 100 leave 600; a natural height of 800 gives 0.75,
            // while a natural height of 500 gives 1.2, clamped to 1.
            var scale = Math.Clamp(navAvailable / naturalHeight, MinNavScale, 1d);
            SetNavScale(scale);

            var measured = NavStack.Measure(FlyoutWidth, double.PositiveInfinity).Height;
            // Margins like the fixed left inset do not scale, so one pass can still overflow:
            // measured 620 at 0.75 gives 0.75 × 600/620 ≈ 0.726.
            if (measured > navAvailable && scale > MinNavScale)
            {
                SetNavScale(Math.Clamp(scale * (navAvailable / measured), MinNavScale, 1d));
            }
        }
        finally
        {
            _isRescalingNav = false;
        }
    }

    private static void SetNavScale(double scale)
    {
        var resources = Microsoft.Maui.Controls.Application.Current!.Resources;
        // These are application-wide resources, so every element using these keys updates;
        // Application.Current must already exist.
        resources["NavItemHeight"] = BaseNavItemHeight * scale;
        resources["NavItemMargin"] = new Thickness(10 * scale, 5 * scale);
        resources["NavBrandMargin"] = new Thickness(4, 0, 0, 22 * scale);
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        CollapseWinUiBackButton();
    }

    protected override void OnNavigated(ShellNavigatedEventArgs args)
    {
        base.OnNavigated(args);
        CollapseWinUiBackButton();
    }

    private void CollapseWinUiBackButton()
    {
        // Does nothing unless the platform view is a WinUI NavigationView.
        if (Handler?.PlatformView is NavigationView nav)
        {
            nav.IsBackButtonVisible = NavigationViewBackButtonVisible.Collapsed;
        }
    }
}
