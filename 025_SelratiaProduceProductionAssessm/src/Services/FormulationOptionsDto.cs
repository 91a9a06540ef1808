/*
 * Immutable carrier for correction settings: a required amount plus an optional can size, batch
 * addition type, delta E limit and percentage limit, where null leaves the existing formulation
 * parameter unchanged.
 */
using Selratia.Domain.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
	public class FormulationOptionsDto
	{
		public FormulationOptionsDto(double amount, double? canSize, BATCH_ADDITION_TYPE? batchAdditionType, double? batchAdditionDeltaE, double? batchAdditionLimit)
		{
			Amount = amount;
			CanSize = canSize;
			BatchAdditionType = batchAdditionType;
			BatchAdditionDeltaE = batchAdditionDeltaE;
			BatchAdditionLimit = batchAdditionLimit;
		}

		public double Amount { get; }
		public double? CanSize { get; }
		public BATCH_ADDITION_TYPE? BatchAdditionType { get; }
		public double? BatchAdditionDeltaE { get; }
		public double? BatchAdditionLimit { get; }
	}
}
