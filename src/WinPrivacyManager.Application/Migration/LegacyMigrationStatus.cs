/*
 * Five migration outcomes; AlreadyMigrated is the first member and so the default value.
 */
namespace WinPrivacyManager.Application.Migration;

public enum LegacyMigrationStatus
{
    AlreadyMigrated,

    NoLegacyFile,

    Migrated,

    LegacyFileUnreadable,

    Failed
}
