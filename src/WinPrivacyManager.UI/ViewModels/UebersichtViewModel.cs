using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Startseite "Übersicht" (Desktop: AdaptiveView). Zeigt Status und Kennzahlen
/// "Insgesamt/Aktiv/Nicht aktiv", lädt die Analyse und erlaubt das Optimieren.
/// Datenquelle ist der gemeinsame <see cref="TweakDashboardService"/>.
/// </summary>
public sealed partial class UebersichtViewModel : ObservableObject
{
    private readonly TweakDashboardService _dashboard;
    private readonly OptimizeTweaksUseCase _optimize;
    private readonly IViewNavigation _navigation;
    private readonly IUserDialogs _dialogs;
    private readonly IErrorReporter _errorReporter;

    public UebersichtViewModel(
        TweakDashboardService dashboard,
        OptimizeTweaksUseCase optimize,
        IViewNavigation navigation,
        IUserDialogs dialogs,
        IErrorReporter errorReporter)
    {
        ArgumentNullException.ThrowIfNull(dashboard);
        ArgumentNullException.ThrowIfNull(optimize);
        ArgumentNullException.ThrowIfNull(navigation);
        ArgumentNullException.ThrowIfNull(dialogs);
        ArgumentNullException.ThrowIfNull(errorReporter);

        _dashboard = dashboard;
        _optimize = optimize;
        _navigation = navigation;
        _dialogs = dialogs;
        _errorReporter = errorReporter;

        // The handler is never detached, so the dashboard holds a reference to this instance for
        // as long as the dashboard lives.
        _dashboard.Changed += (_, _) => ApplyAnalysis();
        // Shows an already cached result immediately, without starting an analysis.
        ApplyAnalysis();
    }

    public string Title => UiTexts.PageOverviewTitle;

    [ObservableProperty]
    public partial int TotalCount { get; private set; }

    [ObservableProperty]
    public partial int ActiveCount { get; private set; }

    [ObservableProperty]
    public partial int MissingCount { get; private set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(StatusText))]
    [NotifyPropertyChangedFor(nameof(IsStatusGood))]
    [NotifyPropertyChangedFor(nameof(IsStatusBad))]
    public partial bool IsMissingRecommended { get; private set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsStatusGood))]
    [NotifyPropertyChangedFor(nameof(IsStatusBad))]
    public partial bool HasData { get; private set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotBusy))]
    [NotifyCanExecuteChangedFor(nameof(OptimizeCommand))]
    public partial bool IsBusy { get; private set; }

    public bool IsNotBusy => !IsBusy;

    public bool IsStatusGood => HasData && !IsMissingRecommended;

    public bool IsStatusBad => HasData && IsMissingRecommended;

    public string StatusText => IsMissingRecommended
        ? UiTexts.OverviewStatusBad
        : UiTexts.OverviewStatusGood;

    [RelayCommand]
    private async Task LoadAsync()
    {
        try
        {
            // The result is not read here. Counts change only through the Changed handler.
            await _dashboard.RefreshAsync(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _errorReporter.Report(ex, "Uebersicht/Analyse");
            _dialogs.ShowError(UiTexts.AppTitle, UiTexts.AnalysisFailed);
        }
    }

    // Die Karten sind Navigationsziele wie im Desktop: die Kennzahl führt zur Liste.
    [RelayCommand]
    private Task ShowTotalAsync() => _navigation.GoToSectionAsync(AppRoutes.Settings);

    [RelayCommand]
    private Task ShowActiveAsync() => ShowListAsync(UiTexts.OverviewActiveListTitle, active: true);

    [RelayCommand]
    private Task ShowMissingAsync() => ShowListAsync(UiTexts.OverviewMissingListTitle, active: false);

    [RelayCommand(CanExecute = nameof(IsNotBusy))]
    private async Task OptimizeAsync()
    {
        IsBusy = true;
        try
        {
            // Die Optimierung blockiert; sie läuft daher nicht auf dem UI-Thread.
            OptimizeResult result = await Task.Run(_optimize.Execute).ConfigureAwait(true);
            // Den Tweak-Zustand unabhängig von der Meldung nachziehen – so zeigt die
            // Seite sofort, was geschrieben wurde, und das Ergebnis wird verlässlich angezeigt.
            await _dashboard.RefreshAsync(rebuildTree: true).ConfigureAwait(true);

            // An empty result opens no result page.
            if (!result.IsEmpty)
            {
                await _navigation.ShowResultAsync(result.Items).ConfigureAwait(true);
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _errorReporter.Report(ex, "Uebersicht/Optimieren");
            // The raw exception message is shown, as in the settings page's apply.
            _dialogs.ShowError(UiTexts.AppTitle, ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Aktive bzw. nicht aktive Tweaks als Liste zeigen – die Zuordnung liegt im
    /// gemeinsam gecachten Ergebnis, nicht in einer zweiten Analyse.
    /// </summary>
    private Task ShowListAsync(string title, bool active)
    {
        // Before any analysis, the cards do nothing and show no message.
        AnalysisResult? current = _dashboard.Current;
        if (current is null)
        {
            return Task.CompletedTask;
        }

        // Splits by IsActive. An empty selection still opens the list, which then shows its empty
        // state.
        var tweaks = current.States
            .Where(s => s.IsActive == active)
            .Select(s => s.Tweak)
            .ToArray();

        return _navigation.ShowSettingsListAsync(title, tweaks);
    }

    /// <summary>
    /// Kennzahlen und Status aus dem zuletzt analysierten Stand übernehmen – Start und
    /// die Abschlussmeldung anderer Seiten lösen kein zweites System-Auslesen aus.
    /// </summary>
    private void ApplyAnalysis()
    {
        AnalysisResult? result = _dashboard.Current;
        // Without a result, the counts keep their previous values and HasData is not set, so
        // neither status is shown.
        if (result is null)
        {
            return;
        }

        TotalCount = result.Counts.Total;
        ActiveCount = result.Counts.Active;
        MissingCount = result.Counts.Missing;
        IsMissingRecommended = result.IsMissingRecommended;
        // HasData is never reset once data has been shown.
        HasData = true;
    }
}
