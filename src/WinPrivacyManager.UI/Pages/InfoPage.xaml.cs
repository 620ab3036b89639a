/*
 * Binds InfoPage to its injected InfoViewModel and executes LoadCommand on every appearance, so
 * the page reloads its data each time it is shown.
 */
using Microsoft.Maui.Controls;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Pages;

public partial class InfoPage : ContentPage
{
    private readonly InfoViewModel _viewModel;

    public InfoPage(InfoViewModel viewModel)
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
