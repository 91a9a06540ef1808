/*
 * Holds helpers for edit forms: turning lists of doubles into semicolon-separated
 * invariant-culture text and back, and building dependent standards from target dot gains. The
 * breakdown path reads the fulltone spectrum from the first sample and the substrate spectrum from
 * the standard, or a default one. It then asks the injected generator for breakdown spectra,
 * checks each achieved value against its target, and appends a new dependent standard per target
 * to the caller's sample list.
 */
using Selratia.BusinessObject;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Linq;

namespace Selratia.EditSample
{
    /// <summary>
    /// This class contains all business-functionality for the EditForms the do <b>not</b> have an MVP-presenter yet.
    /// </summary>
    public class EditSampleService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly IBreakdownForTviGenerator breakdownForTviGenerator;

        public EditSampleService(IBreakdownForTviGenerator breakdownForTviGenerator,
            IColibriLoggerSingleton logger,
            ISpectrumHelper spectrumHelper)
        {
            this.logger = logger;
            this.spectrumHelper = spectrumHelper;
            this.breakdownForTviGenerator = breakdownForTviGenerator;
        }

        /// <summary>
        /// Shared by both list methods, so text written by DoubleListToString splits back into the
        /// same entries.
        /// </summary>
        public const char SeparatorChar = ';';

        #region String and double lists

        /// <summary>
        /// Null and empty input both give "". The first flag puts separators only between values,
        /// so [1.5, 2] becomes "1.5;2".
        /// </summary>
        public string DoubleListToString(IEnumerable<double> list)
        {
            if (list == null)
                return "";

            var strBuilder = new StringBuilder ();
            bool first = true;
            foreach (double value in list)
            {
                if (!first) strBuilder.Append(SeparatorChar);
                first = false;
                strBuilder.Append(value.ToString(CultureInfo.InvariantCulture));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Entries that do not parse are silently dropped, so "1;x;3" gives [1, 3]. Parsing uses
        /// the invariant culture, matching DoubleListToString, which writes invariant text; a typed
        /// comma is taken as the decimal mark.
        /// </summary>
        public List<double> StringToDoubleList(string doubleString)
        {
            string[] splitted = doubleString.Split(SeparatorChar);
            List<double> result = new List<double>(); ;
            foreach (string s in splitted)
            {
                double tempDouble;
                if (Double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out tempDouble))
                {
                    result.Add(tempDouble);
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Item1 is false only when the first sample's spectrum cannot be read, which includes an
        /// empty samples list; otherwise it is true even when generation fails, and Item2 carries
        /// the substrate fallback note, unmet-target notes or ERROR. The samples list is changed in
        /// place.
        /// </summary>
        public Tuple<bool, string> CalculateAndAddBreakdownByGivenTargetDotGain(IList<ISample> samples, List<double> breakdownLevels, List<double> targetDotGains, Model.StandardData standardData)
        {
            string resultMessage = string.Empty;
            double[] fulltoneSpectrum;
            double[] baseSpectrum;
            try
            {
                fulltoneSpectrum = samples[0].SpectrumMeasCollection.Measurement.OverWhiteSpectrum.Spectrum[0].YData;
            }
            catch (Exception exc)
            {
                logger.ErrorFormat("Could not get fulltone spectrum.", exc);
                return new Tuple<bool, string>(false, LiteralsResx.ERROR);
            }
            try
            {
                baseSpectrum = ((ISample)standardData.Standard.Substrate).SpectrumMeasCollection.Measurement.OverWhiteSpectrum.Spectrum[0].YData;
            }
            catch (Exception exc)
            {
                logger.WarnFormat("Could not get substrate. Fallback to default-spectrum.", exc);
                // Sized to the fulltone spectrum's length so both spectra line up for the
                // generator.
                baseSpectrum = spectrumHelper.ConvertSpectrumFormat(Domain.Constants.Constants.DEFAULT_WHITEBASE(), fulltoneSpectrum.Length);
                resultMessage = LiteralsResx.SUBSTRATE_CANNOT_BE_FOUND;
            }

            try
            {
                // Each tuple gives the breakdown level, the achieved value and the spectrum, as
                // read below; the loop indexes it by targetDotGains.Count, so the generator must
                // return at least that many.
                var breakdownSpectras = breakdownForTviGenerator.GenerateBreakdowns(fulltoneSpectrum, baseSpectrum, targetDotGains, breakdownLevels);

                for (int i = 0; i < targetDotGains.Count; i++)
                {
                    double breakdown = breakdownSpectras[i].Item1;
                    double realTvi = breakdownSpectras[i].Item2;
                    double targetTvi = targetDotGains[i];
                    // With target 0.20, an achieved 0.26 differs by 0.06 and adds a note, while
                    // 0.24 differs by 0.04 and does not; the standard is created either way.
                    if (Math.Abs(realTvi - targetTvi) > 0.05)
                    {
                        string additionalInformation = string.Format(LiteralsResx.CouldNotReachDesiredTargetTviValue0ForBreakdownLevel1CurrentValueIs2, targetTvi, breakdown, realTvi);
                        logger.Debug(additionalInformation);
                        resultMessage = resultMessage + Environment.NewLine + additionalInformation;
                    }

                    // The new spectrum takes the first sample's measurement conditions.
                    var spectrumDS = ColibriBusinessObjectFactory.CreateSpectrum(breakdownSpectras[i].Item3, samples[0].Measurement.SpectrumConditions);
                    IDependentStandard newDependentStandard = ColibriBusinessObjectFactory.CreateDependentStandard();
                    newDependentStandard.SpectrumMeasCollection.AddOrOverrideMeasurement(spectrumDS);
                    samples.Add(newDependentStandard);
                }
            }
            catch (Exception exc)
            {
                logger.ErrorFormat("Error during generation of breakdowns.", exc);
                // This replaces any earlier notes, and standards appended before the failure stay
                // in samples.
                resultMessage = LiteralsResx.ERROR;
            }
            return new Tuple<bool, string>(true, resultMessage);
        }
    }
}
