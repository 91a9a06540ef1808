/*
 * Builds a TargetOrSubstrateAveragingViewModel through the object factory and initializes it with
 * the caller's measurement limits. Other settings come from the status object and the injected
 * factories. The illuminant and observer pair comes from the status object's defaults. The
 * spectrum condition is a facts condition wrapping a wildcard-format spectrum condition.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;


namespace Selratia.Ui.ProductionAssessment.Services
{
	public class TargetOrSubstrateAveragingViewModelProvider : ITargetOrSubstrateAveragingViewModelProvider
	{
		private readonly IColibriStatusPoco selratiaStatusPoco;
		private readonly IObjectFactory objectFactory;
		private readonly ISpectrumConditionFactory spectrumConditionFactory;
		private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;

        public TargetOrSubstrateAveragingViewModelProvider(IColibriStatusPoco selratiaStatusPoco, IObjectFactory objectFactory, ISpectrumConditionFactory spectrumConditionFactory, IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter)
		{
			this.selratiaStatusPoco = selratiaStatusPoco;
			this.objectFactory = objectFactory;
			this.spectrumConditionFactory = spectrumConditionFactory;
			this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
		}

		public TargetOrSubstrateAveragingViewModel CreateAndInitialize(bool needsOverBlackMeasurement, int? minimumNumberOfAverages, int? maximumNumberOfMeasurements)
		{
			var viewModel = objectFactory.Create<TargetOrSubstrateAveragingViewModel>();
			// A null minimumNumberOfAverages falls back to 3, while a null maximum is passed on
			// unchanged. For example, (false, null, 10) initializes with 3 averages and at most 10
			// measurements. The two literal true arguments are the same for every view model this
			// provider creates.
			viewModel.Initialize(
				needsOverBlackMeasurement, 
				true,
				true, 
				minimumNumberOfAverages ?? 3, 
				maximumNumberOfMeasurements, 
				GetStdIlluminantObserver(), 
				overWhiteAndBlackModelConverter, 
				spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard)));

            return viewModel;
		}

		/// <summary>
		/// The defaults are read on each call, so a change to the status object's default
		/// illuminant or observer shows up in the next view model created.
		/// </summary>
		private StdIlluminantObserver GetStdIlluminantObserver()
		{
            return StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver);
		}
    }
}
