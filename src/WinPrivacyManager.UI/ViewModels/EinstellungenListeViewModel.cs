/*
 * Backs a modal list of settings. A caller passes a title and tweaks to Initialize, which turns
 * each tweak into a title-and-info row, replaces Items and raises change notifications. The close
 * command asks navigation to dismiss the modal.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.UI.Localization;
using WinPrivacyManager.UI.Services;

namespace WinPrivacyManager.UI.ViewModels;

public sealed partial class EinstellungenListeViewModel : ObservableObject
{
    private readonly IViewNavigation _navigation;

    public IReadOnlyList<SettingsListItem> Items { get; private set; } = [];

    public EinstellungenListeViewModel(IViewNavigation navigation)
    {
        ArgumentNullException.ThrowIfNull(navigation);
        _navigation = navigation;
    }

    [ObservableProperty]
    public partial string Title { get; private set; } = UiTexts.PageSettingsListTitle;

    public bool IsEmpty => Items.Count == 0;

    public string ColumnTitle => UiTexts.SettingsListColumn;

    public void Initialize(string title, IReadOnlyList<PrivacyTweak> tweaks)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(title);
        ArgumentNullException.ThrowIfNull(tweaks);

        Title = title;
        Items = tweaks.Select(static t => new SettingsListItem(t.Title, t.Info)).ToArray();
        // Items has no notifying setter, so both notifications are raised by hand. Without them a
        // bound view keeps showing the old rows and the old empty state.
        OnPropertyChanged(nameof(Items));
        OnPropertyChanged(nameof(IsEmpty));
    }

    [RelayCommand]
    private Task CloseAsync() => _navigation.CloseModalAsync();
}
