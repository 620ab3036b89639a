/*
 * Binds EinstellungenPage to its injected EinstellungenViewModel and executes LoadCommand each
 * time the page appears, so the bound data is reloaded on every visit, not only on first display.
 */
using Microsoft.Maui.Controls;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Pages;

public partial class EinstellungenPage : ContentPage
{
    private readonly EinstellungenViewModel _viewModel;

    public EinstellungenPage(EinstellungenViewModel viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        InitializeComponent();

        _viewModel = viewModel;
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _viewModel.LoadCommand.Execute(null);
    }
}
