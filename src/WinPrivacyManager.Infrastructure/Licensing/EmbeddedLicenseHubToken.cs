using System.Security.Cryptography;
using System.Text;

namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// Setzt den eingebetteten License-Hub-Token aus <see cref="EmbeddedLicenseHubSecretData"/> zusammen:
/// die drei Schluesselanteile ergeben per XOR den AES-GCM-Schluessel, mit dem Nonce, Cipher und Tag
/// entschluesselt werden.
/// </summary>
internal static class EmbeddedLicenseHubToken
{
    /// <summary>true, wenn eingebettetes Material vorliegt.</summary>
    internal static bool IsPresent => EmbeddedLicenseHubSecretData.HasData;

    /// <summary>Der entschluesselte Token, oder null, wenn das Material nicht entschluesselt werden kann.</summary>
    internal static string? TryGet()
    {
        // The key takes its length from Share0, and Share1 and Share2 must be at least that long.
        // Each key byte is the XOR of the three shares at the same index.
        var key = new byte[EmbeddedLicenseHubSecretData.Share0.Length];
        for (var i = 0; i < key.Length; i++)
        {
            key[i] = (byte)(EmbeddedLicenseHubSecretData.Share0[i]
                ^ EmbeddedLicenseHubSecretData.Share1[i]
                ^ EmbeddedLicenseHubSecretData.Share2[i]);
        }

        try
        {
            // The tag size comes from the stored Tag. If any share, the nonce or the tag is wrong,
            // Decrypt throws CryptographicException and the method returns null.
            using var aes = new AesGcm(key, EmbeddedLicenseHubSecretData.Tag.Length);
            // GCM produces plaintext of the same length as the ciphertext.
            var plain = new byte[EmbeddedLicenseHubSecretData.Cipher.Length];
            aes.Decrypt(EmbeddedLicenseHubSecretData.Nonce, EmbeddedLicenseHubSecretData.Cipher, EmbeddedLicenseHubSecretData.Tag, plain);
            return Encoding.UTF8.GetString(plain);
        }
        catch (Exception e) when (e is CryptographicException or PlatformNotSupportedException)
        {
            return null;
        }
    }
}
