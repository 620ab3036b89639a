using System;

namespace WinPrivacyManager.Application.Updates;

/// <summary>
/// A pinned, already downloaded update: the verified <paramref name="Version"/> together
/// with the path of its installer (pinned so the decision and the install cannot diverge).
/// </summary>
public sealed record DownloadedUpdate(string Version, string InstallerPath);
