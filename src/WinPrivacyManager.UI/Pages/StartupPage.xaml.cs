using Microsoft.Maui.Controls;

namespace WinPrivacyManager.UI.Pages;

/// <summary>
/// Ladebildschirm, den App.CreateWindow zeigt, solange der AppStartupController den Start ausfuehrt.
/// </summary>
public partial class StartupPage : ContentPage
{
    /// <summary>
    /// Registered as transient, so every request yields a fresh loading page.
    /// </summary>
    public StartupPage()
    {
        InitializeComponent();
    }
}
