using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Controls;

/// <summary>
/// License footer: a status dot for an active, invalid or missing license next to the
/// text bound to <see cref="LizenzFooterViewModel.StatusText"/>.
/// </summary>
public partial class LicenseFooterView : ContentView
{
    /// <summary>Initializes the control and its components; the license state comes from the binding context.</summary>
    public LicenseFooterView() => InitializeComponent();
}
