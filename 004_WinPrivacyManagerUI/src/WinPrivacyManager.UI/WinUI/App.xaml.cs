using System.CodeDom.Compiler;
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using WinPrivacyManager.UI.WinPrivacyManager_UI_XamlTypeInfo;

namespace WinPrivacyManager.UI.WinUI {
    public partial class App: MauiWinUIApplication, IXamlMetadataProvider {
        public App() {
            // Die Oberflaeche darf nur im Kontext des interaktiven Benutzers laufen.
            SystemContextGuard.EnsureRunningAsInteractiveUser();
            InitializeComponent();
        }

        protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        private bool _contentLoaded;

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        [DebuggerNonUserCode]
        public void InitializeComponent() {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            Microsoft.UI.Xaml.Application.LoadComponent(this, new Uri("ms-appx:///Platforms/Windows/App.xaml"));
        }

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        [DebuggerNonUserCode]
        private WinPrivacyManager_UI_XamlTypeInfo.XamlMetaDataProvider _AppProvider {
            get {
                if (__appProvider == null) {
                    __appProvider = new WinPrivacyManager_UI_XamlTypeInfo.XamlMetaDataProvider();
                }

                return __appProvider;
            }
        }
        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        [DebuggerNonUserCode]
        public IXamlType GetXamlType(Type type)
        {
            return _AppProvider.GetXamlType(type);
        }

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        [DebuggerNonUserCode]
        public IXamlType GetXamlType(string fullName)
        {
            return _AppProvider.GetXamlType(fullName);
        }

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        [DebuggerNonUserCode]
        public XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return _AppProvider.GetXmlnsDefinitions();
        }

        [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2512")]
        private WinPrivacyManager_UI_XamlTypeInfo.XamlMetaDataProvider? __appProvider;
    }
}
