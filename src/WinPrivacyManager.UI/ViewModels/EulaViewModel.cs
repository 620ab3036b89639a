/*
 * Backs a modal dialog that shows the EULA text. The load command fetches the text once from the
 * text provider; a failure is reported and replaced by a visible message. The close command asks
 * navigation to close the modal.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>EULA als eigener Modal-Dialog von der Info-Seite aus (unabhängig vom Aktivierungs-Gate).</summary>
public sealed partial class EulaViewModel : ObservableObject
{
    private readonly IViewNavigation _navigation;
    private readonly IEulaTextProvider _textProvider;
    private readonly IErrorReporter _errorReporter;

    public EulaViewModel(
        IViewNavigation navigation,
        IEulaTextProvider textProvider,
        IErrorReporter errorReporter)
    {
        ArgumentNullException.ThrowIfNull(navigation);
        ArgumentNullException.ThrowIfNull(textProvider);
        ArgumentNullException.ThrowIfNull(errorReporter);

        _navigation = navigation;
        _textProvider = textProvider;
        _errorReporter = errorReporter;
    }

    public string Title => UiTexts.PageEulaTitle;

    /// <summary>
    /// The generated property raises change notifications. Only the load command sets it, and it
    /// stays empty until the first load finishes.
    /// </summary>
    [ObservableProperty]
    public partial string Text { get; private set; } = string.Empty;

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Any non-empty text counts as loaded, including the failure message, so a failed load is
        // not retried by later calls.
        if (Text.Length > 0)
        {
            return; // bereits geladen
        }

        try
        {
            // Resumes on the captured context, so the property change is raised there.
            Text = await _textProvider.LoadAsync().ConfigureAwait(true);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Fehler melden und statt einer leeren / irreführenden Anzeige einen sichtbaren Hinweis zeigen.
            _errorReporter.Report(ex, "Eula/Laden");
            Text = UiTexts.EulaLoadFailed;
        }
    }

    [RelayCommand]
    private Task CloseAsync() => _navigation.CloseModalAsync();
}
