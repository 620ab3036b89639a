/*
 * Four update decisions; Install is the first member, so a default UpdateDecision means Install.
 */
namespace WinPrivacyManager.Application.Updates;

public enum UpdateDecision
{
    Install,

    AlreadyCurrent,

    MajorVersionBlocked,

    Unknown
}
