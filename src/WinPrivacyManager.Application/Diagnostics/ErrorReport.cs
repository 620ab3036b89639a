namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>One error report as sent to the license hub. Only the message and
/// the raw exception details are free-form — identifying locals go through
/// <see cref="ErrorReportFactory.Sanitize"/>.</summary>
public sealed record ErrorReport(
    DateTimeOffset OccurredAt,
    string Level,
    string Message,
    string ProductVersion,
    string ExceptionDetails);
