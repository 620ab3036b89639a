namespace WinPrivacyManager.Application.Licensing;

/// <summary>Persistence of the single local license record.</summary>
public interface ILicenseRecordStore
{
    /// <summary>
    /// Null when no license record is stored, so callers must handle the not-activated case.
    /// </summary>
    LicenseRecord? Load();
    void Save(LicenseRecord record);
    void Clear();
}
