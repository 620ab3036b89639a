using System;

namespace WinPrivacyManager.Application.Updates;

/// <summary>
/// Describes why a check failed — with the underlying <paramref name="Exception"/>, so the
/// cause can be logged without the message text taking the decision.
/// </summary>
public sealed record UpdateFailure(string Description, Exception Exception);
