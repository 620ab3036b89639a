using System.Collections.Generic;
using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Tweaks;
using WinPrivacyManager.UI.Pages;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Oeffnet Sektionen ueber die Shell-Navigation und legt modale Seiten (Einstellungsliste,
/// Ergebnis, EULA, Aktivierung) aus dem DI-Container darueber.
/// </summary>
public sealed class ModalPageService(IPageNavigator navigator, IServiceProvider services): IViewNavigation {
    private readonly IPageNavigator _navigator = navigator ?? throw new ArgumentNullException(nameof(navigator));
    private readonly IServiceProvider _services = services ?? throw new ArgumentNullException(nameof(services));

    public Task GoToSectionAsync(string route) => _navigator.GoToSectionAsync(route);

    public Task ShowSettingsListAsync(string title, IReadOnlyList<PrivacyTweak> tweaks) {
        // Initialize runs before the push, so the page has its data when it first appears.
        var page = Resolve<EinstellungenListePage>();
        page.ViewModel.Initialize(title, tweaks);
        return _navigator.PushModalAsync(page);
    }

    public Task ShowResultAsync(IReadOnlyList<TweakOperationResult> items) {
        var page = Resolve<ErgebnisPage>();
        page.ViewModel.Initialize(items);
        return _navigator.PushModalAsync(page);
    }

    public Task ShowEulaAsync() => _navigator.PushModalAsync(Resolve<EulaPage>());

    /// <summary>
    /// Zeigt die Aktivierungsseite modal, wartet auf das Abschlusssignal ihres ViewModels
    /// und schliesst die Seite danach wieder.
    /// </summary>
    public async Task<bool> ShowActivationAsync() {
        var page = Resolve<LizenzAktivierungPage>();
        // The page is pushed before Completion is awaited; the user works in the page while this
        // method waits.
        await _navigator.PushModalAsync(page).ConfigureAwait(true);
        try {
            // finally pops the page even when Completion faults or is cancelled, so no activation
            // page stays open.
            return await page.ViewModel.Completion.ConfigureAwait(true);
        } finally {
            await _navigator.PopModalAsync().ConfigureAwait(true);
        }
    }

    public Task CloseModalAsync() => _navigator.PopModalAsync();

    /// <summary>
    /// The ! assumes every page type is registered; an unregistered type yields null and fails only
    /// later, at ViewModel or in PushModalAsync.
    /// </summary>
    private T Resolve<T>() => (T) _services.GetService(typeof(T))!;
}
