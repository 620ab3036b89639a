/*
 * Builds the result page from a finished list of operation results and reveals the rows one at a
 * time. Initialize fills Rows with Pending rows and resets progress. RunAsync then runs once per
 * Initialize: it waits StepDelay before each row, switches the row to its final state, advances
 * Progress by the fraction of rows revealed and sets IsCompleted at the end. Close hands control
 * back to navigation.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Einzelne Zeile der Ergebnisseite.
/// </summary>
public sealed partial class ResultRowViewModel : ObservableObject
{
    public ResultRowViewModel(TweakOperationResult result)
    {
        ArgumentNullException.ThrowIfNull(result);
        Result = result;
    }

    public TweakOperationResult Result { get; }

    public string Title => Result.Tweak.Title;

    public string Info => Result.Tweak.Info;

    /// <summary>
    /// A row counts as failed if its operation reported an error or the tweak is not active
    /// afterwards, so an error-free write that leaves the tweak inactive still shows as failed.
    /// </summary>
    public ResultRowState FinalState =>
        Result.Error != null || !Result.IsActiveAfter
            ? ResultRowState.Failed
            : ResultRowState.Ok;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPending))]
    [NotifyPropertyChangedFor(nameof(IsOk))]
    [NotifyPropertyChangedFor(nameof(IsFailed))]
    public partial ResultRowState State { get; private set; } = ResultRowState.Pending;

    public bool IsPending => State == ResultRowState.Pending;

    public bool IsOk => State == ResultRowState.Ok;

    public bool IsFailed => State == ResultRowState.Failed;

    /// <summary>
    /// Rows stay Pending until RunAsync calls this, and the state change also raises change
    /// notifications for the three Is properties.
    /// </summary>
    internal void Reveal() => State = FinalState;
}

/// <summary>
/// Anzeige der Ergebnisse. Das Ergebnis kommt fertig gerechnet; die Zeilen
/// werden nacheinander aufgedeckt, der Fortschritt laeuft mit.
/// </summary>
public sealed partial class ErgebnisViewModel : ObservableObject
{
    private readonly IViewNavigation _navigation;

    /// <summary>
    /// Set by RunAsync and cleared by Initialize, so each loaded result list is revealed only once.
    /// </summary>
    private bool _started;

    public ObservableCollection<ResultRowViewModel> Rows { get; } =
        new ObservableCollection<ResultRowViewModel>();

    /// <summary>
    /// Pause zwischen den Zeilen; TimeSpan.Zero deckt alle sofort auf.
    /// </summary>
    public TimeSpan StepDelay { get; set; } = TimeSpan.FromMilliseconds(40);

    public ErgebnisViewModel(IViewNavigation navigation)
    {
        ArgumentNullException.ThrowIfNull(navigation);
        _navigation = navigation;
    }

    public string Title => UiTexts.ResultTitle;

    public string ColumnTitle => UiTexts.SettingsListColumn;

    [ObservableProperty]
    public partial double Progress { get; private set; }

    [ObservableProperty]
    public partial bool IsCompleted { get; private set; }

    public string CompletedText => UiTexts.ResultDone;

    public void Initialize(
        IReadOnlyList<TweakOperationResult> items)
    {
        ArgumentNullException.ThrowIfNull(items);

        Rows.Clear();
        foreach (var item in items)
        {
            Rows.Add(new ResultRowViewModel(item));
        }

        Progress = 0;
        // An empty list counts as completed right away, because RunAsync returns early when there
        // are no rows.
        IsCompleted = Rows.Count == 0;
        _started = false;
    }

    [RelayCommand]
    private async Task RunAsync()
    {
        if (_started || Rows.Count == 0)
        {
            return;
        }

        _started = true;
        for (var i = 0; i < Rows.Count; i++)
        {
            if (StepDelay > TimeSpan.Zero)
            {
                // The delay comes before each reveal, so with 40 ms and 5 rows the last row
                // appears after about 200 ms.
                await Task.Delay(StepDelay).ConfigureAwait(true);
            }

            Rows[i].Reveal();
            // A fraction from 0 to 1; with 4 rows it goes 0.25, 0.5, 0.75, 1.
            Progress = (double)(i + 1) / Rows.Count;
        }

        IsCompleted = true;
    }

    [RelayCommand]
    private Task CloseAsync() => _navigation.CloseModalAsync();
}
