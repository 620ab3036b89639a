/*
 * Persists the single license record as JSON encrypted with DPAPI for the current Windows user.
 * Load turns a missing, empty, undecryptable or malformed file into null. Save serializes,
 * encrypts and hands the bytes to AtomicJsonFile.WriteBytes, and Clear deletes the file.
 */
using System.Security.Cryptography;
using System.Text.Json;
using WinPrivacyManager.Application.Licensing;
using WinPrivacyManager.Infrastructure.Storage;

namespace WinPrivacyManager.Infrastructure.Licensing;

/// <summary>
/// Der einzelne Lizenzrecord als JSON in <see cref="PrivacyManagerPaths.LicenseRecordFile"/>,
/// per DPAPI fuer den aktuellen Benutzer geschuetzt und atomar geschrieben.
/// </summary>
public sealed class DpapiLicenseRecordStore : ILicenseRecordStore
{
    private readonly string _path;

    public DpapiLicenseRecordStore(PrivacyManagerPaths paths)
    {
        _path = (paths ?? throw new ArgumentNullException(nameof(paths))).LicenseRecordFile;
    }

    /// <summary>Der gespeicherte Record; null bei fehlender, leerer oder unlesbarer Datei.</summary>
    public LicenseRecord? Load()
    {
        try
        {
            if (!File.Exists(_path))
            {
                return null;
            }

            var protectedBytes = File.ReadAllBytes(_path);
            if (protectedBytes.Length == 0)
            {
                return null;
            }

            // With CurrentUser scope, a file protected under another user account fails here with
            // CryptographicException, and Load returns null.
            var json = ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser);
            // A file holding the JSON literal null also yields null.
            return JsonSerializer.Deserialize<LicenseRecord>(json);
        }
        catch (Exception e) when (e is CryptographicException or JsonException or IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    public void Save(LicenseRecord record)
    {
        ArgumentNullException.ThrowIfNull(record);
        var json = JsonSerializer.SerializeToUtf8Bytes(record);
        AtomicJsonFile.WriteBytes(_path, ProtectedData.Protect(json, null, DataProtectionScope.CurrentUser));
    }

    public void Clear()
    {
        if (File.Exists(_path))
        {
            // Errors while deleting are not caught and reach the caller.
            File.Delete(_path);
        }
    }
}
