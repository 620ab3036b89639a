namespace WinPrivacyManager.Application.Updates;

/// <summary>
/// Configuration of the update check: a master switch that disables the check (and
/// therefore any network traffic) wholesale.
/// </summary>
public sealed record UpdateOptions(bool CheckEnabled);
