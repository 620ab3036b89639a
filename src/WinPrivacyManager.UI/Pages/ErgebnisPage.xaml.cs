/*
 * MAUI page that receives its view model through the constructor, binds to it, and runs that
 * model's command whenever the page is shown.
 */
using Microsoft.Maui.Controls;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Pages;

/// <summary>
/// Generische Ergebnis-Seite mit
/// Verlaufsbalken, Ergebnistabelle und „Schließen"-Aktion.
/// </summary>
public partial class ErgebnisPage : ContentPage
{
    public ErgebnisPage(ErgebnisViewModel viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);

        InitializeComponent();
        BindingContext = viewModel;
        ViewModel = viewModel;
    }

    public ErgebnisViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // OnAppearing fires on every display, so returning to this page executes the command
        // again.
        ViewModel.RunCommand.Execute(null);
    }
}
