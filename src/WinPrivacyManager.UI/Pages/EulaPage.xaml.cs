/*
 * A MAUI page that takes its view model through the constructor, binds it as the page's data
 * source, and runs the view model's load command each time the page appears.
 */
using Microsoft.Maui.Controls.Xaml;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EulaPage : ContentPage
    {
        public EulaPage(EulaViewModel viewModel)
        {
            // Throwing here stops a null view model before the XAML is built or bound.
            ArgumentNullException.ThrowIfNull(viewModel);
            InitializeComponent();
            BindingContext = viewModel;
            ViewModel = viewModel;
        }
        public EulaViewModel ViewModel { get; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not just the first, so returning to the page loads
            // again; the command gets no parameter.
            ViewModel.LoadCommand.Execute(null);
        }
    }
}
