using WinPrivacyManager.Application.UseCases;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Prozessweiter Zwischenspeicher fuer das letzte Analyseergebnis der Optimierungen. Seiten lesen
/// ihn beim (erneuten) Anzeigen, statt selbst neu zu analysieren.
/// </summary>
public sealed class TweakDashboardService(AnalyzeTweaksUseCase analyze) {
    private readonly AnalyzeTweaksUseCase _analyze = analyze ?? throw new ArgumentNullException(nameof(analyze));

    public AnalysisResult? Current { get; private set; }

    /// <summary>
    /// Hochzaehlender Zaehler: Zeigt den Ansichten an, dass sie ihren Baum neu aufbauen sollen.
    /// Wird nur bei <see cref="RefreshAsync"/> mit <c>rebuildTree = true</c> erhoeht.
    /// </summary>
    public int TreeVersion { get; private set; }

    /// <summary>
    /// Wird nach jeder Analyse ausgeloest, unabhaengig davon, ob der Baum neu gebaut werden soll.
    /// </summary>
    public event EventHandler? Changed;

    /// <summary>
    /// Ermittelt den gesamten Ist-Zustand im Hintergrund, legt ihn in <see cref="Current"/> ab und
    /// meldet ihn ueber <see cref="Changed"/>. Mit <paramref name="rebuildTree"/> = <c>true</c>
    /// wird zusaetzlich <see cref="TreeVersion"/> erhoeht.
    /// </summary>
    public async Task<AnalysisResult> RefreshAsync(bool rebuildTree) {
        // If Execute throws, the exception reaches the caller and Current keeps the previous
        // result. ConfigureAwait(true) sets Current and raises Changed on the caller's context.
        var result = await Task.Run(_analyze.Execute).ConfigureAwait(true);
        Current = result;
        if (rebuildTree) {
            // Only rises, so a view that kept the last value sees a rebuild as an inequality.
            TreeVersion++;
        }
        // Raised after Current is set, so handlers read the new result.
        Changed?.Invoke(this, EventArgs.Empty);
        return result;
    }
}
