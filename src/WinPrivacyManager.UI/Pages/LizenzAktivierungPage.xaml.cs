/*
 * Builds the page from XAML, binds it to the given view model and keeps that model in a read-only
 * property.
 */
namespace WinPrivacyManager.UI.Pages;

public partial class LizenzAktivierungPage : ContentPage
{
    public LizenzAktivierungPage(ViewModels.LizenzAktivierungViewModel viewModel)
    {
        // A null view model fails here, before any UI is built.
        ArgumentNullException.ThrowIfNull(viewModel);

        InitializeComponent();
        BindingContext = viewModel;
        ViewModel = viewModel;
    }

    public ViewModels.LizenzAktivierungViewModel ViewModel { get; }
}
