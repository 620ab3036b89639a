// Replaces NetSparkleUpdater's Ed25519 verifier, with Ed25519 from BouncyCastle.Cryptography.
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace NetSparkleUpdater.SignatureVerifiers;

/// <summary>Checks Ed25519 signatures against a base64 public key; in <see cref="SecurityMode.Strict"/> a missing signature fails.</summary>
public sealed class Ed25519Checker(SecurityMode mode, string publicKey) : ISignatureVerifier
{
    private readonly Ed25519PublicKeyParameters _key = new(Convert.FromBase64String(publicKey), 0);

    public bool VerifySignature(string? signature, byte[] data)
    {
        ArgumentNullException.ThrowIfNull(data);
        if (string.IsNullOrWhiteSpace(signature))
        {
            return false;
        }

        byte[] bytes;
        try
        {
            bytes = Convert.FromBase64String(signature);
        }
        catch (FormatException)
        {
            return false;
        }

        var signer = new Ed25519Signer();
        signer.Init(false, _key);
        signer.BlockUpdate(data, 0, data.Length);
        return signer.VerifySignature(bytes);
    }
}
