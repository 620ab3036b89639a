/*
 * One parameterless Run call, whose outcome comes back as a LegacyMigrationResult.
 */
namespace WinPrivacyManager.Application.Migration;

public interface ILegacySettingsMigration
{
    LegacyMigrationResult Run();
}
