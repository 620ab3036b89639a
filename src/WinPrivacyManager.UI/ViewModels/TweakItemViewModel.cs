using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Tweak-Element mit Checkbox.
/// </summary>
public sealed partial class TweakItemViewModel : ObservableObject
{
    /// <summary>
    /// Initialisiert das Tweak-Element mit Katalogtext und aktivem Zustand.
    /// </summary>
    public TweakItemViewModel(PrivacyTweak tweak, bool isActive)
    {
        ArgumentNullException.ThrowIfNull(tweak);
        Tweak = tweak;
        // Starts from the analyzed state. GetSelections later reads IsChecked as the desired
        // state.
        IsChecked = isActive;
    }

    /// <summary>
    /// Zugrundeliegender Tweak-Katalogeintrag.
    /// </summary>
    public PrivacyTweak Tweak { get; }

    /// <summary>
    /// Anzeigename des Tweaks.
    /// </summary>
    public string Title => Tweak.Title;

    /// <summary>
    /// Beschreibung aus dem Katalog.
    /// </summary>
    public string Info => Tweak.Info;

    /// <summary>
    /// Checkbox-Zustand (aktiv).
    /// </summary>
    [ObservableProperty]
    private bool _isChecked;

    /// <summary>
    /// Wechselt den Checkbox-Zustand.
    /// </summary>
    [RelayCommand]
    private void Toggle()
    {
        // Goes through the property, so PropertyChanged fires just as for a checkbox click.
        IsChecked = !IsChecked;
    }
}
