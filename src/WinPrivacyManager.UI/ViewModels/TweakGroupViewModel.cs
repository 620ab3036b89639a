using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.UI.Localization;

namespace WinPrivacyManager.UI.ViewModels;

/// <summary>
/// Gruppe von Tweaks in einer Sektion – aufklappbar wie in der Desktop-App
/// ("Tweaks (30)"). Die Checkbox im Kopf schaltet alle Tweaks der Gruppe gemeinsam.
/// </summary>
public sealed partial class TweakGroupViewModel : ObservableObject
{
    private bool _initializing;

    public TweakGroupViewModel(string name, IReadOnlyList<TweakItemViewModel> items)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);
        ArgumentNullException.ThrowIfNull(items);

        Name = name;
        Items = items;

        // Kopf-Checkbox initial aus dem Zustand der Tweaks ableiten, ohne zu schalten.
        _initializing = true;
        // The count check is needed because All on an empty list returns true, so without it an
        // empty group would start checked.
        IsChecked = items.Count > 0 && items.All(i => i.IsChecked);
        _initializing = false;
    }

    public string Name { get; }

    public IReadOnlyList<TweakItemViewModel> Items { get; }

    /// <summary>Anzahl der Tweaks, wird hinter "Tweaks" angezeigt.</summary>
    public string CountText => $"{Items.Count}";

    [ObservableProperty]
    public partial bool IsChecked { get; set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ExpandGlyph))]
    [NotifyPropertyChangedFor(nameof(ExpandHint))]
    public partial bool IsExpanded { get; set; } = true;

    /// <summary>Pfeil rechts am Kopf: ist die Gruppe auf, zeigt er nach oben (einklappen).</summary>
    public string ExpandGlyph => IsExpanded ? "\uE5CF" : "\uE5CC";

    public string ExpandHint => IsExpanded ? UiTexts.SettingsCollapse : UiTexts.SettingsExpand;

    [RelayCommand]
    private void ToggleExpanded() => IsExpanded = !IsExpanded;

    partial void OnIsCheckedChanged(bool value)
    {
        // This is true only inside the constructor, so deriving the header state does not write it
        // back over every item.
        if (_initializing)
        {
            return;
        }

        // Every later change to the header overwrites all items, including ones that already had
        // this value.
        foreach (var item in Items)
        {
            item.IsChecked = value;
        }
    }
}
