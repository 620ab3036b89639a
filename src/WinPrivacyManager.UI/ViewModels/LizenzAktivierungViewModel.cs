/*
 * Drives the startup activation page, where a serial number is checked and activated. The
 * constructor loads the stored record to prefill the serial and status. Activation trims the
 * serial, sets IsBusy while the license service runs, and hands the result to ShowResult. A
 * success sets CanProceed, which locks activation and enables Proceed. Proceed and Cancel finish
 * the Completion task that the startup code awaits. Reset and successful activation both refresh
 * the shared footer view model.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Application.Diagnostics;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Application.Startup;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Steuert die erste Startseite: Kaufabschluss, Seriennummer prüfen und aktivieren.
/// </summary>
public sealed partial class LizenzAktivierungViewModel : ObservableObject
{
    private readonly ILicenseService _license;
    private readonly LizenzFooterViewModel _footer;
    private readonly IBrowserLauncher _browser;
    private readonly IUserDialogs _dialogs;
    private readonly IErrorReporter _errorReporter;
    /// <summary>
    /// Continuations run asynchronously, so code awaiting Completion does not run inline inside
    /// TrySetResult.
    /// </summary>
    private readonly TaskCompletionSource<bool> _completion = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>
    /// While true, activation and the serial box are locked and Proceed is enabled. The attributes
    /// push that change to the dependent properties and commands.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanActivate))]
    [NotifyPropertyChangedFor(nameof(IsSerialEnabled))]
    [NotifyCanExecuteChangedFor(nameof(ActivateCommand))]
    [NotifyCanExecuteChangedFor(nameof(ProceedCommand))]
    public partial bool CanProceed { get; private set; }

    /// <summary>
    /// Set only for the duration of ActivateAsync. It disables activation, reset and the serial
    /// box.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotBusy))]
    [NotifyPropertyChangedFor(nameof(IsSerialEnabled))]
    [NotifyCanExecuteChangedFor(nameof(ActivateCommand))]
    [NotifyCanExecuteChangedFor(nameof(ResetCommand))]
    public partial bool IsBusy { get; private set; }

    [ObservableProperty]
    private string _serial = string.Empty;

    [ObservableProperty]
    public partial bool IsStatusActive { get; private set; }

    [ObservableProperty]
    public partial string StatusText { get; private set; } = UiTexts.ActivationStatusInactive;

    /// <summary>
    /// Initialisiert Seriennummer und Status aus der lokalen Aktivierung.
    /// </summary>
    public LizenzAktivierungViewModel(
        ILicenseService license,
        ILicenseRecordStore recordStore,
        TimeProvider timeProvider,
        LizenzFooterViewModel footer,
        IBrowserLauncher browser,
        IUserDialogs dialogs,
        IErrorReporter errorReporter)
    {
        ArgumentNullException.ThrowIfNull(license);
        ArgumentNullException.ThrowIfNull(recordStore);
        ArgumentNullException.ThrowIfNull(timeProvider);
        ArgumentNullException.ThrowIfNull(footer);
        ArgumentNullException.ThrowIfNull(browser);
        ArgumentNullException.ThrowIfNull(dialogs);
        ArgumentNullException.ThrowIfNull(errorReporter);

        _license = license;
        _footer = footer;
        _browser = browser;
        _dialogs = dialogs;
        _errorReporter = errorReporter;

        var record = recordStore.Load();
        // A missing record gives an empty serial.
        Serial = record?.Serial ?? string.Empty;
        var state = LicenseFooterState.From(record, timeProvider);
        // A stored active record only sets the status text. CanProceed stays false until an
        // activation succeeds on this page.
        SetStatus(state.Kind == LicenseFooterKind.Active);
    }

    public string Title => UiTexts.PageActivationTitle;

    public Task<bool> Completion => _completion.Task;

    /// <summary>
    /// Aktivieren ist nur möglich, solange noch nicht fortgefahren werden kann.
    /// </summary>
    public bool CanActivate => !CanProceed;

    public bool IsNotBusy => !IsBusy;

    public bool IsSerialEnabled => CanActivate && !IsBusy;

    /// <summary>
    /// Signalisiert, dass der Startup-Dialog abgeschlossen werden kann.
    /// </summary>
    public void Complete(bool proceed)
    {
        // Only the first call sets the result and later calls are ignored, so whichever of Proceed
        // or Cancel comes first decides.
        _completion.TrySetResult(proceed);
    }

    /// <summary>
    /// Aktiviert die eingegebene Seriennummer und zeigt das Ergebnis an.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanExecuteActivate))]
    private async Task ActivateAsync()
    {
        // Whitespace-only input such as "  " trims to length 0, shows the empty-input error and
        // never sets IsBusy.
        var serial = (Serial ?? string.Empty).Trim();
        if (serial.Length == 0)
        {
            _dialogs.ShowError(UiTexts.ActivationEmptyTitle, UiTexts.ActivationEmptyText);
            return;
        }

        IsBusy = true;
        try
        {
            // ConfigureAwait(true) resumes on the captured context, so the property changes and
            // dialogs in ShowResult run there.
            var result = await _license.ActivateAsync(serial).ConfigureAwait(true);
            ShowResult(result);
        }
        catch (OperationCanceledException)
        {
            // Cancellation propagates without a report or dialog, while finally still clears
            // IsBusy.
            throw;
        }
        catch (Exception ex)
        {
            // Any other exception is reported with the context "Aktivierung" and shown to the user
            // as the offline message.
            _errorReporter.Report(ex, "Aktivierung");
            _dialogs.ShowError(UiTexts.ActivationInvalidTitle, UiTexts.ActivationOfflineText);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Schließt den Startup-Dialog ab und startet das Programm.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanProceed))]
    private void Proceed()
    {
        Complete(true);
    }

    /// <summary>
    /// Bricht den Startup-Dialog ohne Hauptfenster ab.
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        Complete(false);
    }

    /// <summary>
    /// Öffnet die Kaufseite im Standardbrowser.
    /// </summary>
    [RelayCommand]
    private void Purchase()
    {
        _browser.Open(AppLinks.Purchase);
    }

    /// <summary>
    /// Löscht die lokale Aktivierung.
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsNotBusy))]
    private void Reset()
    {
        // The command cannot run during activation because its CanExecute is IsNotBusy.
        // SetStatus(false) also clears CanProceed, which re-enables activation after an earlier
        // success.
        _license.ResetSerial();
        Serial = string.Empty;
        SetStatus(false);
        _footer.Refresh();
    }

    /// <summary>
    /// Gives the same result as IsSerialEnabled.
    /// </summary>
    private bool CanExecuteActivate()
    {
        return CanActivate && !IsBusy;
    }

    private void ShowResult(ActivationResult result)
    {
        // Only Success changes state; every other kind just shows a dialog. Kinds not listed fall
        // through to the empty-input message.
        switch (result.Kind)
        {
            case ActivationKind.Success:
                SetStatus(true);
                // This makes CanActivate false, which disables ActivateCommand and enables
                // ProceedCommand.
                CanProceed = true;
                _footer.Refresh();
                break;
            case ActivationKind.Rejected:
                _dialogs.ShowError(UiTexts.ActivationInvalidTitle, UiTexts.ActivationInvalidText);
                break;
            case ActivationKind.Offline:
                _dialogs.ShowError(UiTexts.ActivationInvalidTitle, UiTexts.ActivationOfflineText);
                break;
            case ActivationKind.NotConfigured:
                _dialogs.ShowWarning(UiTexts.AppTitle, UiTexts.StartupLicenseNotConfigured);
                break;
            default:
                _dialogs.ShowError(UiTexts.ActivationEmptyTitle, UiTexts.ActivationEmptyText);
                break;
        }
    }

    /// <summary>
    /// Deactivating always revokes CanProceed, but activating never grants it; only ShowResult does
    /// that.
    /// </summary>
    private void SetStatus(bool activated)
    {
        IsStatusActive = activated;
        StatusText = activated ? UiTexts.ActivationStatusActive : UiTexts.ActivationStatusInactive;
        if (!activated)
        {
            CanProceed = false;
        }
    }
}
