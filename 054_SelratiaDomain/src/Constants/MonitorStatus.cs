/*
 * Monitoring states; Failed is 0, so it is the default value.
 */
namespace Selratia.Domain.Constants;

public enum MonitorStatus
{
	Failed,
	Running,
	Completed,
	NotMonitored,
	Idle,
}
