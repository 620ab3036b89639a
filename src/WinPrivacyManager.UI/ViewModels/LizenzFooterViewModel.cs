using System;
using CommunityToolkit.Mvvm.ComponentModel;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.UI.Localization;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Footer-Status der Lizenz: Aktiv, Ungültig oder Nicht aktiviert.
/// </summary>
public sealed partial class LizenzFooterViewModel : ObservableObject
{
    private readonly ILicenseRecordStore _recordStore;
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// IsActive, IsInvalid and IsNotActivated are computed from Kind, so these attributes are what
    /// make their bindings update when Kind changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsActive))]
    [NotifyPropertyChangedFor(nameof(IsInvalid))]
    [NotifyPropertyChangedFor(nameof(IsNotActivated))]
    public partial LicenseFooterKind Kind { get; private set; }

    [ObservableProperty]
    public partial string StatusText { get; private set; } = UiTexts.FooterNotActivated;

    /// <summary>
    /// Lädt den lokalen Lizenzrecord und berechnet Footer-Status und Texte.
    /// </summary>
    public LizenzFooterViewModel(ILicenseRecordStore recordStore, TimeProvider timeProvider)
    {
        ArgumentNullException.ThrowIfNull(recordStore);
        ArgumentNullException.ThrowIfNull(timeProvider);

        _recordStore = recordStore;
        _timeProvider = timeProvider;
        // Refresh reads both fields, so it must run after they are assigned.
        Refresh();
    }

    public void Refresh()
    {
        // The record is loaded again on every call, so a later Refresh picks up a changed stored
        // record.
        var record = _recordStore.Load();
        var state = LicenseFooterState.From(record, _timeProvider);
        Kind = state.Kind;
        // An active license with a known end date shows that date formatted for the current
        // culture. Without a date it falls back to the plain active text. Every other kind shows
        // the not-activated text.
        StatusText = state.Kind switch
        {
            LicenseFooterKind.Active when state.ValidUntilLocal is { } validUntil =>
                string.Format(System.Globalization.CultureInfo.CurrentCulture, UiTexts.FooterActiveUntil, validUntil),
            LicenseFooterKind.Active => UiTexts.FooterActive,
            LicenseFooterKind.Invalid => UiTexts.FooterInvalid,
            _ => UiTexts.FooterNotActivated,
        };
    }

    /// <summary>
    /// Gibt an, ob eine gültige Lizenz vorliegt.
    /// </summary>
    public bool IsActive => Kind == LicenseFooterKind.Active;

    /// <summary>
    /// Gibt an, ob die Lizenz ungültig ist.
    /// </summary>
    public bool IsInvalid => Kind == LicenseFooterKind.Invalid;

    /// <summary>
    /// Gibt an, ob keine Lizenz aktiviert wurde.
    /// </summary>
    public bool IsNotActivated => Kind == LicenseFooterKind.NotActivated;
}
