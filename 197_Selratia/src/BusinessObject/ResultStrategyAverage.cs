/*
 * Rates a result by merging its active measurements into one averaged sample and checking that
 * sample against the limit. Rate walks the result's sequences and collects four lists from each
 * active physical sample: the sample itself, its substrate, its fulltone and the fulltone's
 * substrate. It also collects the sample's tone spread. Each list is averaged through the factory
 * and the averages are attached to the averaged sample. The method then builds a color difference
 * against the result's dependent standard, and the limit turns that into the pass state. A lone
 * active sample is handed to ResultStrategyAll instead.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Localization.Abstractions;

namespace Selratia.BusinessObject
{
	internal class ResultStrategyAverage : IResultStrategy
	{
		/// <summary>
		/// Name is looked up as a localized literal, and Code 2 identifies this strategy.
		/// </summary>
		public string Name => Literals.Instance.GetLiteral("ResultStrategyAverage");

		public int Code => 2;


		public IPassed Rate(ISlot slot, IResult result, ILimit limit, IReadOnlyQcJobBlob optionalQcJobBlob, out int numberOfActiveSamples)
		{
			// The result stays UNDEFINED when the limit is missing, when no sample is active, or
			// when the result has no dependent standard.
			IPassed returnValue = Passed.UNDEFINED;
			numberOfActiveSamples = 0;
			// Returning here leaves the count at 0 even if active sequences exist.
			if (limit == null)
			{
				return returnValue;
			}

			IEnumerator<IResultSequence> resultSequenceEnumerator = result.GetResultSequenceEnum();
			List<ISample> activePrintSamples = new ();
			List<ISample> activeSubstrateSamples = new ();
			List<ISample> activeFullToneSamples = new ();
			List<ISample> activeFullToneSubstrateSamples = new ();
			// The lists fill independently, so their counts can differ. For example, with 3 active
			// samples where only 2 have a substrate, the substrate average covers 2 samples.
			List<double> activeFullToneSpreads = new ();

			while (resultSequenceEnumerator.MoveNext())
			{
				IResultSequence resultSequence = resultSequenceEnumerator.Current;
				// Null sequences are skipped, as are inactive ones.
				if ((resultSequence != null) && resultSequence.IsActive)
				{
					ISample sample = resultSequence.PhysicalSample;
					if (sample != null)
					{
						activePrintSamples.Add(sample);

						if (sample.Substrate != null)
						{
							activeSubstrateSamples.Add((ISample)sample.Substrate);
						}

						// A fulltone on the sample itself takes precedence, and the sequence's
						// fulltone is used only when the sample has none.
						if (sample.Fulltone != null)
						{
							activeFullToneSamples.Add((ISample)sample.Fulltone);

							if (((ISample)sample.Fulltone).Substrate != null)
							{
								activeFullToneSubstrateSamples.Add((ISample)((ISample)sample.Fulltone).Substrate);
							}
						}
						else
						{
							ISample fulltoneFromResultSequence = resultSequence.GetFulltoneSample();
							if (fulltoneFromResultSequence != null)
							{
								activeFullToneSamples.Add(fulltoneFromResultSequence);
								if (fulltoneFromResultSequence.Substrate != null)
								{
									activeFullToneSubstrateSamples.Add((ISample)fulltoneFromResultSequence.Substrate);
								}
							}
						}

						// NaN spreads are skipped, so the mean covers only real values. For
						// example, spreads of 1.0, NaN and 3.0 give a mean of 2.0.
						if (!double.IsNaN(sample.TempToneSpread))
						{
							activeFullToneSpreads.Add(sample.TempToneSpread);
						}
					}
				}
			}

			// Only active sequences with a non-null physical sample are counted.
			numberOfActiveSamples = activePrintSamples.Count;

			if (activePrintSamples.Count == 0)
			{
				return returnValue;
			}

			if (activePrintSamples.Count == 1)
			{
				// That strategy recomputes numberOfActiveSamples by its own rules.
				return new ResultStrategyAll().Rate(slot, result, limit, optionalQcJobBlob, out numberOfActiveSamples);
			}

			ISample averageSample = ColibriBusinessObjectFactory.CreateAverageSample(slot, activePrintSamples);

			if (activeSubstrateSamples.Count > 0)
			{
				// The average is attached only when the factory's object implements ISubstrate.
				// Otherwise the averaged sample keeps whatever substrate it was created with.
				if ((ColibriBusinessObjectFactory.CreateAverageSample(slot, activeSubstrateSamples) is ISubstrate avgSubstrate))
				{
					averageSample.Substrate = avgSubstrate;
				}
			}

			if (activeFullToneSamples.Count > 0)
			{
				// The fulltone substrate average is attached only when the averaged fulltone was
				// accepted as an IDependentStandard.
				if ((ColibriBusinessObjectFactory.CreateAverageSample(slot, activeFullToneSamples) is IDependentStandard avgFullTone))
				{
					averageSample.Fulltone = avgFullTone;

					if (activeFullToneSubstrateSamples.Count > 0)
					{
						if ((ColibriBusinessObjectFactory.CreateAverageSample(slot, activeFullToneSubstrateSamples) is ISubstrate avgFulltoneSubstrate))
						{
							((ISample)averageSample.Fulltone).Substrate = avgFulltoneSubstrate;
						}
					}
				}
			}

			if (activeFullToneSpreads.Count > 0)
			{
				double avgSpread = ServiceLocator.ObjectFactory.Create<IStatisticalFunctions>().ArithmeticMean(activeFullToneSpreads.ToArray());
				averageSample.TempToneSpreadOverrideHackForAverage = avgSpread;
			}

			IDependentStandard dependentStandard = result.DependentStandard;
			// Without a dependent standard there is nothing to compare against, so the result
			// stays UNDEFINED.
			if (dependentStandard != null)
			{
				// The first blob entry of each fulltone is passed on, and the null-conditional
				// chain yields null if any link is missing.
				IReadOnlyBlobSample blobStandard = ((ISample)((ISample)dependentStandard).Fulltone)?.BlobSampleDS?.Blob?.FirstOrDefault();
				IReadOnlyBlobSample blobSampleExplicit = ((ISample)averageSample.Fulltone)?.BlobSampleDS?.Blob?.FirstOrDefault();

				IColorDifferenceLegacy colorDifference = new ColorDifferenceImpl(
					limit: limit,
					coordCalcCondition: limit.CoordCalcCondition,
					standard: (IStandard)dependentStandard,
					sample: averageSample,
					optionalSubstrateOverride: null,
					optionalQcJobBlob:  optionalQcJobBlob,
					optionalBlobSampleOfTarget: blobStandard,
					optionalBlobSampleOfSample: blobSampleExplicit
				);

				// The same mean is also set on the color difference object, alongside the averaged
				// sample.
				if (activeFullToneSpreads.Count > 0)
				{
					double avgSpread = ServiceLocator.ObjectFactory.Create<IStatisticalFunctions>().ArithmeticMean(activeFullToneSpreads.ToArray());
					colorDifference.TempToneSpreadOverrideHackForAverage = avgSpread;
				}

				returnValue = limit.GetPassed(colorDifference, slot);
			}

			return returnValue;
		}

		override public string ToString()
		{
			// The localized name is returned, as Name gives it.
			return this.Name;
		}
	}
}
