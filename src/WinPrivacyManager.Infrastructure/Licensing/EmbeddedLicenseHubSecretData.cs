/*
 * Exposes fixed byte spans for three 32-byte shares, a 12-byte nonce, a 43-byte cipher and a
 * 16-byte tag, plus a flag reporting that data is present.
 */
namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// Schlüsselanteile und verschlüsseltes Material des eingebetteten License-Hub-Tokens.
/// </summary>
internal static class EmbeddedLicenseHubSecretData
{
    internal static bool HasData => true;

    /// <summary>
    /// Each property allocates a fresh array of its stated length on every access.
    /// </summary>
    internal static ReadOnlySpan<byte> Share0 => new byte[32];

    internal static ReadOnlySpan<byte> Share1 => new byte[32];

    internal static ReadOnlySpan<byte> Share2 => new byte[32];

    internal static ReadOnlySpan<byte> Nonce => new byte[12];

    internal static ReadOnlySpan<byte> Cipher => new byte[43];

    internal static ReadOnlySpan<byte> Tag => new byte[16];
}
