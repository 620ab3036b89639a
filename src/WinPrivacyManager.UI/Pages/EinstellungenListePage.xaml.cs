/*
 * A compiled-XAML page that binds its markup to the injected view model and exposes that same
 * instance read-only.
 */
using WinPrivacyManager.UI.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace WinPrivacyManager.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EinstellungenListePage : ContentPage
    {
        public EinstellungenListePage(EinstellungenListeViewModel viewModel)
        {
            // Rejects null before InitializeComponent, so no page is built without a binding
            // context.
            ArgumentNullException.ThrowIfNull(viewModel);

            InitializeComponent();

            BindingContext = viewModel;
            ViewModel = viewModel;
        }

        public EinstellungenListeViewModel ViewModel { get; }
    }
}
