namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Navigation auf dem UI-Hauptthread. <see cref="GoToSectionAsync"/> schaltet innerhalb der Shell
/// per GoToAsync zu einer Route aus <see cref="AppRoutes"/>. Modale Seiten (EULA, Aktivierung,
/// Listen, Ergebnis) werden ohne Animation darueber gelegt und wieder entfernt.
/// </summary>
public sealed class PageNavigator: IPageNavigator {
    public Task GoToSectionAsync(string route) {
        // Empty or whitespace routes are rejected on the calling thread, before switching to the
        // UI thread.
        ArgumentException.ThrowIfNullOrWhiteSpace(route);
        // Shell and navigation may only be used on the UI thread, so calls from background threads
        // are marshalled there.
        return MainThread.InvokeOnMainThreadAsync(async () => {
            var shell = Shell.Current
                ?? throw new InvalidOperationException("Die Shell ist noch nicht aktiv.");
            await shell.GoToAsync(AppRoutes.Absolute(route)).ConfigureAwait(true);
        });
    }

    public Task PushModalAsync(Microsoft.Maui.Controls.Page page) {
        ArgumentNullException.ThrowIfNull(page);
        return MainThread.InvokeOnMainThreadAsync(() => GetNavigation().PushModalAsync(page, animated: false));
    }

    public Task PopModalAsync() =>
        MainThread.InvokeOnMainThreadAsync(() => GetNavigation().PopModalAsync(animated: false));

    /// <summary>
    /// Only the first window's page is used; with no window or page, every modal push or pop
    /// throws.
    /// </summary>
    private static INavigation GetNavigation() =>
        Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Page?.Navigation
        ?? throw new InvalidOperationException("Es gibt kein Fenster mit einer Seite.");
}
