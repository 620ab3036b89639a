using System;

namespace WinPrivacyManager.Application.Updates;

/// <summary>
/// Decides what to do about a downloaded release. Only an update to the <b>same</b>
/// major version is installed; a newer major version must be installed manually.
/// </summary>
public static class UpdatePolicy
{
    /// <summary>
    /// Compares the offered version against the installed one. A lower or identical version
    /// is <see cref="UpdateDecision.AlreadyCurrent"/>; an unparseable one or a missing
    /// installed version is <see cref="UpdateDecision.Unknown"/>. Only higher versions
    /// within the installed major version are ever proposed.
    /// </summary>
    public static UpdateDecision Evaluate(string offeredVersion, Version? installedVersion)
    {
        // Checked first, so a null installed version never reaches the comparisons below.
        if (installedVersion is null || !Version.TryParse(offeredVersion, out var offered))
        {
            return UpdateDecision.Unknown;
        }

        // Version compares missing parts as lower: "2.1.0" is higher than 2.1, so it is not
        // treated as current.
        if (offered <= installedVersion)
        {
            return UpdateDecision.AlreadyCurrent;
        }

        // Past the check above, offered.Major is never below the installed major. For example,
        // installed 2.1 with offered 2.3 gives Install, and offered 3.0 gives MajorVersionBlocked.
        return offered.Major <= installedVersion.Major
            ? UpdateDecision.Install
            : UpdateDecision.MajorVersionBlocked;
    }
}
