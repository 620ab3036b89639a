namespace WinPrivacyManager.Domain.Windows;

/// <summary>
/// Version of the running Windows.
/// </summary>
/// <param name="Build">Build number, e.g. 22631.</param>
/// <param name="ReleaseId">Release id, e.g. 2004.</param>
public sealed record WindowsVersionInfo(int Build, int ReleaseId);
