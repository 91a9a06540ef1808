/*
 * Three ordered severity levels for a metric, numbered zero to two.
 */
namespace Selratia.Biz.Monitoring;


public enum MetricStatus
{
	Ok = 0,
	Warning = 1,
	Error = 2
}
