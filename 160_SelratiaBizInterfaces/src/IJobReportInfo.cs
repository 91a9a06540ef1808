/*
 * Holds the settings and tallies of a job report: flags for the report kind, job names, IDs and
 * brand names, and settable counts of passed, failed, borderline and undefined. Their percentages
 * and the total are read-only.
 */
using System;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// EasyQC2.x only!
	/// </summary>
	public interface IJobReportInfo 
	{
		bool IsMultiJobReport { get; set;}
		bool IsSingleSampleJobReport { get; set;}
		bool IsSelectedSampleJobReport { get; set; }
		bool IsSingleStandardJobReport { get; set;}
		string JobNames { get; set; }
		string JobIDs { get; set; }
		string GetJobAttribute(Guid sampleOid, string attribute);
		int Passed { get; set; }
		int Failed { get; set; }
		int Borderline { get; set; }
		int Undefined { get; set; }
		double PassedPercent { get; }
		double FailedPercent { get; }
		double BorderlinePercent { get; }
		double UndefinedPercent { get; }
		int Total { get; }
		string BrandNames { get; set; }
	}
}
