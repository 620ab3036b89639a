/*
 * Holds the settings page state: a tree of tweak groups built from the dashboard's analysis
 * result, a root checkbox that cascades to all groups, and three commands. Loading reuses the
 * dashboard's current analysis and rebuilds the tree only when the dashboard's tree version
 * differs from the one last built, while Analyze always refreshes and rebuilds. Apply collects the
 * checked state of every item and runs the apply use case on a background thread. It then shows
 * one error dialog per failed item, refreshes the dashboard and navigates to the result page.
 * IsBusy keeps the commands from overlapping, and a flag stops the root checkbox from cascading
 * while the tree is rebuilt.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Anwendungsebene der Einstellungen: die Berechtigungs-Hierarchie und die
/// Analyse-/Uebernahme-Aktionen.
/// </summary>
public sealed partial class EinstellungenViewModel : ObservableObject
{
    private readonly TweakDashboardService _dashboard;
    private readonly ApplyTweaksUseCase _apply;
    private readonly IViewNavigation _navigation;
    private readonly IUserDialogs _dialogs;
    private readonly IErrorReporter _errorReporter;

    /// <summary>
    /// True only while BuildTree runs, so that setting IsRootChecked there does not push its value
    /// into every group.
    /// </summary>
    private bool _buildingTree;

    /// <summary>
    /// Dashboard tree version at the last BuildTree; starting at -1 makes the first LoadAsync build
    /// unless the dashboard reports that same value.
    /// </summary>
    private int _builtTreeVersion = -1;

    public ObservableCollection<TweakGroupViewModel> Groups { get; } =
        new ObservableCollection<TweakGroupViewModel>();

    public EinstellungenViewModel(
        TweakDashboardService dashboard,
        ApplyTweaksUseCase apply,
        IViewNavigation navigation,
        IUserDialogs dialogs,
        IErrorReporter errorReporter)
    {
        ArgumentNullException.ThrowIfNull(dashboard);
        ArgumentNullException.ThrowIfNull(apply);
        ArgumentNullException.ThrowIfNull(navigation);
        ArgumentNullException.ThrowIfNull(dialogs);
        ArgumentNullException.ThrowIfNull(errorReporter);

        _dashboard = dashboard;
        _apply = apply;
        _navigation = navigation;
        _dialogs = dialogs;
        _errorReporter = errorReporter;
    }

    public string Title => UiTexts.PageSettingsTitle;

    /// <summary>Wurzelbezeichnung "aktueller Nutzer...".</summary>
    [ObservableProperty]
    public partial string RootTitle { get; private set; } = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasTree))]
    public partial bool IsTreeLoaded { get; private set; }

    /// <summary>
    /// Wurzel-Checkbox-Zustand; eine Aenderung durch den Nutzer wird an alle
    /// Gruppen weitergegeben.
    /// </summary>
    [ObservableProperty]
    private bool _isRootChecked;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotBusy))]
    [NotifyCanExecuteChangedFor(nameof(ApplyCommand))]
    [NotifyCanExecuteChangedFor(nameof(AnalyzeCommand))]
    public partial bool IsBusy { get; private set; }

    public bool IsNotBusy => !IsBusy;

    public bool HasTree => IsTreeLoaded;

    /// <summary>
    /// Alle Berechtigungen mit ihrer Wunsch-Richtung (angehakt oder nicht).
    /// </summary>
    public IReadOnlyList<TweakSelection> GetSelections() =>
        Groups
            .SelectMany(g => g.Items)
            .Select(i => new TweakSelection(i.Tweak, i.IsChecked))
            .ToArray();

    [RelayCommand]
    private async Task LoadAsync()
    {
        // LoadAsync has no CanExecute condition, so this check is what keeps it from overlapping a
        // running analysis or apply.
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;
        try
        {
            // Erster Zugriff startet die einmalige Analyse; ein Folgeklick
            // ueber die Navigationsleiste zeigt das bereits geladene
            // Ergebnis – OHNE erneuten Analyse-Lauf.
            var result = _dashboard.Current
                         ?? await _dashboard.RefreshAsync(true).ConfigureAwait(true);

            // Nur neu bauen, wenn sich der Baum seit dem letzten Aufbau
            // geaendert hat.
            if (_builtTreeVersion != _dashboard.TreeVersion)
            {
                // Uses the dashboard's current result when it has one, and falls back to the value
                // RefreshAsync just returned.
                BuildTree(_dashboard.Current ?? result);
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation is not caught and propagates, while other failures are reported and
            // shown as a generic analysis error; finally still clears IsBusy in both cases.
            _errorReporter.Report(ex, "Einstellungen/Laden");
            _dialogs.ShowError(UiTexts.AppTitle, UiTexts.AnalysisFailed);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand(CanExecute = nameof(IsNotBusy))]
    private async Task AnalyzeAsync()
    {
        IsBusy = true;
        try
        {
            // Unlike LoadAsync, this always runs a fresh analysis and rebuilds, whatever the tree
            // version is.
            var result = await _dashboard.RefreshAsync(true).ConfigureAwait(true);
            BuildTree(result);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _errorReporter.Report(ex, "Einstellungen/Analysieren");
            _dialogs.ShowError(UiTexts.AppTitle, UiTexts.AnalysisFailed);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand(CanExecute = nameof(IsNotBusy))]
    private async Task ApplyAsync()
    {
        IsBusy = true;
        try
        {
            // Schreiben laeuft im Hintergrund.
            var selections = GetSelections();
            // Task.Run keeps the apply off the calling thread; ConfigureAwait(true) resumes on the
            // captured context so dialogs and bound properties are updated there.
            var result = await Task
                .Run(() => _apply.Execute(selections))
                .ConfigureAwait(true);

            // Fehler vorab als Meldungen – danach folgt die Ergebnisseite.
            foreach (var issue
                     in result.Items.Where(i => i.Error != null))
            {
                // One error dialog per item whose Error is set, shown before the result page; for
                // example, two failed items give two dialogs.
                _dialogs.ShowError(
                    UiTexts.AppTitle,
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        UiTexts.SettingsApplyError,
                        issue.Tweak.Title,
                        issue.Error));
            }

            // Nachanalyse: die angezeigten Haken spiegeln den echten Zustand.
            await _dashboard.RefreshAsync(false).ConfigureAwait(true);

            // Ergebnisseite anzeigen.
            await _navigation.ShowResultAsync(result.Items).ConfigureAwait(true);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _errorReporter.Report(ex, "Einstellungen/Uebernehmen");
            // Unlike the analysis commands, this shows the raw exception message instead of a
            // fixed text.
            _dialogs.ShowError(UiTexts.AppTitle, ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void BuildTree(AnalysisResult analysis)
    {
        // Maps each tweak id to its active state using ordinal comparison; ToDictionary throws on
        // duplicate ids, and a tweak missing from States gets false through GetValueOrDefault.
        var active = analysis.States.ToDictionary(
            s => s.Tweak.Id,
            s => s.IsActive,
            StringComparer.Ordinal);

        // Weitergabe waehrend des Aufbaus unterdruecken,
        // damit programmatische Haken keine Kaskade ausloesen.
        _buildingTree = true;
        try
        {
            Groups.Clear();
            foreach (var group in analysis.Tree)
            {
                var items = group.Tweaks
                    .Select(t => new TweakItemViewModel(
                        t, active.GetValueOrDefault(t.Id)))
                    .ToArray();
                Groups.Add(new TweakGroupViewModel(group.Name, items));
            }

            RootTitle = analysis.RootTitle;
            // The root is checked only when at least one group exists and every group is checked,
            // because All alone would return true for an empty list.
            IsRootChecked = Groups.Count > 0
                            && Groups.All(g => g.IsChecked);
        }
        finally
        {
            _buildingTree = false;
        }

        // Recorded after a successful build so that LoadAsync skips rebuilding until the
        // dashboard's version changes.
        _builtTreeVersion = _dashboard.TreeVersion;
        IsTreeLoaded = true;
    }

    /// <summary>
    /// Runs from the generated IsRootChecked setter when the value changes; outside a build it
    /// copies the new value to every group's IsChecked.
    /// </summary>
    partial void OnIsRootCheckedChanged(bool value)
    {
        if (_buildingTree)
        {
            return;
        }

        foreach (var group in Groups)
        {
            group.IsChecked = value;
        }
    }
}
