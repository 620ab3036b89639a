using Microsoft.Maui.Controls.Xaml;

namespace WinPrivacyManager.UI.Pages
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class EulaPage : global::Microsoft.Maui.Controls.ContentPage
    {
        public EulaPage(global::WinPrivacyManager.UI.ViewModels.EulaViewModel viewModel)
        {
            global::System.ArgumentNullException.ThrowIfNull(viewModel);
            InitializeComponent();
            this.BindingContext = viewModel;
            ViewModel = viewModel;
        }
        public global::WinPrivacyManager.UI.ViewModels.EulaViewModel ViewModel { get; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadCommand.Execute(null);
        }
    }
}
