namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Laedt den EULA-Text aus der in die App verpackten Datei EULA.txt.
/// </summary>
public sealed class MauiEulaTextProvider: IEulaTextProvider {
    private const string FileName = "EULA.txt";

    public async Task<string> LoadAsync() {
        await using var stream = await FileSystem.OpenAppPackageFileAsync(FileName).ConfigureAwait(false);
        // Without a byte order mark the reader uses its default, UTF-8.
        using var reader = new StreamReader(stream, detectEncodingFromByteOrderMarks: true);
        return await reader.ReadToEndAsync().ConfigureAwait(false);
    }
}
