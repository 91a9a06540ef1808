/*
 * Implements IClassicQcJobToColorQualityConverter without any conversion; C15Bindings registers it
 * as a singleton.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.C15;
using Selratia.Domain.Tuples;

namespace C15.Biz.QcJobMigration
{
	public class DummyClassicQcJobToColorQualityConverter : IClassicQcJobToColorQualityConverter
	{
		/// <summary>
		/// Throws synchronously instead of returning a faulted task, so callers see the exception
		/// at the call itself.
		/// </summary>
		public Task<List<ColorQuality>> ConvertAsync(Guid qcJobOid, QcJobConversionSettings qcJobConversionSettings, ColorQuality template, IProgress<ProgressInformation> progress, CancellationToken ct)
		{
			throw new NotSupportedException();
		}
	}
}
