/*
 * Daily report status, created or not created; zero names no member.
 */
namespace Ixbenix.Enums;

public enum SupportedDailyReportStatus
{
    DailyReportCreated = 1,
    DailyReportNotCreated = 2,
}
