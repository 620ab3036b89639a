namespace WinPrivacyManager.UI.WinUI {
    public partial class App: MauiWinUIApplication {
        /// <summary>
        /// The guard runs before InitializeComponent, so a disallowed context exits before any XAML
        /// is loaded.
        /// </summary>
        public App() {
            // Die Oberflaeche darf nur im Kontext des interaktiven Benutzers laufen.
            SystemContextGuard.EnsureRunningAsInteractiveUser();
            InitializeComponent();
        }

        protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
