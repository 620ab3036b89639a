namespace WinPrivacyManager.Application.Diagnostics;

/// <summary>One error report as sent to the license hub (spec 6.10.2). Only the message and
/// the raw exception details are free-form — identifying locals go through
/// <see cref="ErrorReportFactory.Sanitize"/>.</summary>
public sealed record ErrorReport(
    DateTimeOffset OccurredAt,
    string Level,
    string Message,
    string ProductVersion,
    string ExceptionDetails);
