/*
 * Exercises small domain rules from the specify, spectrometer, evaluation, production assessment
 * and color quality libraries by calling each static helper, lookup, conversion or entity directly
 * and asserting the result. The tests share no state except the thread's current culture, which
 * the decimal comma test switches to German and restores in a finally block. The job tests build
 * their entity through NewJob, whose measurement control fixes the conditions D8Sci, M1 and "LAV"
 * that the condition matching test compares against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result.Enums;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Domain.Models.Shared;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Exceptions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Services;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Xunit;
using GeometryTypeEnum = Selvera.Evaluation.Domain.Models.Enumerations.GeometryTypeEnum;

namespace Enterprise.Tests
{
    public class DomainAbstractionsTests
    {
        // Specify domain models

        [Fact]
        public void TemperatureConvertsCelsiusAndFahrenheitAndFollowsTheUserUnit()
        {
            // 20 °C times 9/5 plus 32 gives 68 °F, and 212 °F minus 32 times 5/9 gives 100 °C;
            // both are compared to six decimals, and a null temperature stays null.
            Assert.Equal(68, TemperatureUnits.Convert(20, TemperatureUnitsEnum.Celsius, TemperatureUnitsEnum.Fahrenheit), 6);
            Assert.Equal(100, TemperatureUnits.Convert(212, TemperatureUnitsEnum.Fahrenheit, TemperatureUnitsEnum.Celsius), 6);
            Assert.Null(TemperatureUnits.Convert((double?)null, TemperatureUnitsEnum.Celsius, TemperatureUnitsEnum.Fahrenheit));

            // The unit is read through the delegate when the value is asked for, so changing the
            // captured local after construction makes the same 20 come back as 68.
            var unit = TemperatureUnitsEnum.Celsius;
            var temperature = new Temperature(20, () => unit);
            unit = TemperatureUnitsEnum.Fahrenheit;
            Assert.Equal(68, temperature.GetValueInUserFormat(), 6);
        }

        [Fact]
        public void ThicknessConvertsThroughMillimetresAndDefaultsToMillimetres()
        {
            // 0.01 inch times 25.4 gives 0.254 mm, and the reverse conversion brings 0.254 mm back
            // to 0.01, both to nine decimals.
            Assert.Equal(0.254, ThicknessUnit.ThicknessToMillimeter(0.01, THICKNESS_UNIT.inches), 9);
            Assert.Equal(0.01, ThicknessUnit.ThicknessFromMillimeter(0.254, THICKNESS_UNIT.inches), 9);
            Assert.Same(ThicknessUnit.Millimeter, ThicknessUnit.FromEnumOrDefault(null));
        }

        [Fact]
        public void SpecifyLookupsFallBackToTheirDefault()
        {
            Assert.Same(IngredientTypeSafe.Solvent, IngredientTypeSafe.FromEnumOrDefault(IngredientType.Solvent));
            Assert.Same(IngredientTypeSafe.Binder, IngredientTypeSafe.FromEnumOrDefault((IngredientType)0));
            Assert.Same(ColorGroupTypeSafe.Red, ColorGroupTypeSafe.FromEnum(ColorGroup.Red));
            Assert.Same(ColorGroupTypeSafe.None, ColorGroupTypeSafe.FromEnum((ColorGroup?)null));
            // A fresh random Guid matches no color group, so the lookup yields None instead of
            // throwing.
            Assert.Same(ColorGroupTypeSafe.None, ColorGroupTypeSafe.FromGuid(Guid.NewGuid()));
            Assert.Same(UnitSystem.SiUnitSystem, UnitSystem.FromEnumOrDefault((UnitSystem.UnitSystemEnum?)null));
        }

        // Spectrometer abstractions

        [Fact]
        public void CombinedFilterAcceptsByWildcardAndM2Family()
        {
            // Acceptance is directional: Wildcard takes any filter and M2 takes the narrower
            // M2_420, but M2_420 does not take M2.
            Assert.True(FilterTypeCombined.Wildcard.CanAccept(FilterTypeCombined.M0));
            Assert.True(FilterTypeCombined.M2.CanAccept(FilterTypeCombined.M2_420));
            Assert.False(FilterTypeCombined.M2_420.CanAccept(FilterTypeCombined.M2));
            Assert.Same(FilterTypeCombined.Undefined, FilterTypeCombined.FromEnumOrDefault(null));
            // These cutoffs, -1 for M1 and 100 for M2, are the codes the CQSpectrumCondition test
            // maps back to the same filters.
            Assert.Equal(-1, FilterTypeCombined.M1.CutOff);
            Assert.Equal(100, FilterTypeCombined.M2.CutOff);
        }

        [Fact]
        public void SpectrumFormatUsesPartialHintsAndRejectsUnknownFormats()
        {
            // With no hints the default R4001031 is chosen; a start of 380 alone picks R3801036;
            // the full set 400, 10, 7 matches no format and throws rather than guessing.
            Assert.Same(SpectrumFormat.R4001031, SpectrumFormat.GetSpectrumFormat(null, null, null));
            Assert.Same(SpectrumFormat.R3801036, SpectrumFormat.GetSpectrumFormat(380, null, null));
            Assert.Throws<SpectrumFormatException>(() => SpectrumFormat.GetSpectrumFormat(400, 10, 7));
        }

        [Fact]
        public void InstrumentTypeLookupIgnoresCaseAndSpacesAndGuessesBandpassCorrection()
        {
            // The id matches in lower case without spaces; unknown text falls back to Wildcard
            // only through FromIdOrDefault.
            Assert.Same(InstrumentType.Selvera700, InstrumentType.FromId("selveraspectro700"));
            Assert.Same(InstrumentType.Wildcard, InstrumentType.FromIdOrDefault("no such instrument"));
            Assert.Equal(BandpassCorrectedState.Corrected, InstrumentType.SELVERA_45IR.GuessBandpassCorrectedState());
            Assert.Equal(BandpassCorrectedState.NotCorrected, InstrumentType.Selvera700.GuessBandpassCorrectedState());
            Assert.Equal(BandpassCorrectedState.Unknown, InstrumentType.UNKNOWN.GuessBandpassCorrectedState());
        }

        // Spectrometer

        [Fact]
        public void InstrumentTypeServiceResolvesAliasesAndNearNames()
        {
            var service = new InstrumentTypeService();
            // Spaced and hyphenated spellings both resolve to the same instance; null gives
            // UNKNOWN, while a string of q's with a second argument of 0 resolves to nothing and
            // returns null.
            Assert.Same(InstrumentType.Selvera700, service.GetClosestInstrumentType("Spectro 700"));
            Assert.Same(InstrumentType.Selvera700, service.GetClosestInstrumentType("Selvera Spectro-700"));
            Assert.Same(InstrumentType.UNKNOWN, service.GetClosestInstrumentType(null!));
            Assert.Null(service.GetClosestInstrumentType("qqqqqqqqqqqqqqqqqqqq", 0));
        }

        // Spectrometer private services

        [Fact]
        public void StringAndNumberHelpersFormatDeviceText()
        {
            // The digits are joined into one number, so "a1b2" gives 12, and text without digits
            // gives -1.
            Assert.Equal(12, StringService.ExtractDigits("a1b2"));
            Assert.Equal(-1, StringService.ExtractDigits("abc"));
            Assert.Equal("Cafe", StringService.RemoveAccents("Caf\u00e9"));
            // 1.234 times 1000 gives 1234, padded with leading zeros to six characters.
            Assert.Equal("001234", MinoltaService.FormatNumberForUpload(1.234, 1000, 6));
        }

        [Fact]
        public void SelreRelParserReadsBackWhatItWrites()
        {
            // The command "1A002AB0" splits as 1A for the byte, 002 and AB for the string, and 0
            // for false.
            var parser = new SelreRelParser { ByteItem = 0x1A, StringItem = "AB", BooleanItem = false };
            var command = parser.CommandString;
            Assert.Equal("1A002AB0", command);
            // A second read returns empty, so reading CommandString consumes the queued items.
            Assert.Equal("", parser.CommandString);

            // The response is parsed back in the same order; the trailing 3F800000 is the
            // single-precision bit pattern of 1.0, and once every character is read HasMore is
            // false.
            parser.ResponseString = command + "3F800000";
            Assert.Equal(0x1A, parser.ByteItem);
            Assert.Equal("AB", parser.StringItem);
            Assert.False(parser.BooleanItem);
            Assert.Equal(1f, parser.SingleItem);
            Assert.False(parser.HasMore);
        }

        [Fact]
        public void WhiteTileSpectrumIsStoredOnlyForTheMatchingMode()
        {
            bool sciValid = false, sceValid = false;
            string sci = "old", sce = "old";
            string? shown = null;
            // An "I" spectrum for the expected "I" mode is stored with three decimals per value
            // and marked valid.
            MelvatiaWhiteTileSpectrumConverter.ValidateSpectrum2("I x 0.5 0.6", "I", true, ref sciValid, ref sceValid,
                (m, t) => shown = m, 2, ref sci, ref sce, true, true);
            Assert.True(sciValid);
            Assert.Equal("0.500 0.600", sci);

            sciValid = false;
            // An "E" spectrum against the expected "I" leaves sci unchanged and invalid and
            // reports a message through the callback.
            MelvatiaWhiteTileSpectrumConverter.ValidateSpectrum2("E x 0.7 0.8", "I", false, ref sciValid, ref sceValid,
                (m, t) => shown = m, 2, ref sci, ref sce, true, true);
            Assert.False(sciValid);
            Assert.Equal("0.500 0.600", sci);
            Assert.NotNull(shown);
        }

        // Evaluation domain

        private static Job NewJob(JobStatusEnum status) =>
            new("job", JobTypeEnum.PaintsSingleStandard, status, "u", "u", PassFailStrategyEnum.OnlyConsiderLastBatch, false, Guid.Empty, false,
                new JobMeasurementControl(GeometryTypeEnum.D8Sci, MeasuringModeEnum.M1, false, "LAV", null, null),
                new Dictionary<string, string>(), null!, null!);

        [Fact]
        public void JobConditionsMatchSkipsWildcardsAndComparesTheRest()
        {
            var job = NewJob(JobStatusEnum.Setup);
            // A null filter, a null geometry, the Wildcard geometry, "*" and "" all skip their
            // comparison; each following case changes one concrete condition against D8Sci, M1 and
            // "LAV" and fails.
            Assert.True(job.ConditionsMatch((null, CommonFilterEnum.M1, "*")));
            Assert.True(job.ConditionsMatch((CommonGeometryEnum.Wildcard, null, "")));
            Assert.False(job.ConditionsMatch((CommonGeometryEnum.D8Sce, CommonFilterEnum.M1, "LAV")));
            Assert.False(job.ConditionsMatch((CommonGeometryEnum.D8Sci, CommonFilterEnum.M0, "LAV")));
            Assert.False(job.ConditionsMatch((CommonGeometryEnum.D8Sci, CommonFilterEnum.M1, "SAV")));
        }

        [Fact]
        public void JobRejectsEmptyNamesAndStatusMovesOutsideSetupToProduction()
        {
            // An empty name throws; a Setup job without a target cannot move to Production, and a
            // Basic job is refused that transition outright.
            Assert.Throws<JobNameRequiredException>(() => NewJob(JobStatusEnum.Setup).SetJobName(""));
            Assert.Throws<JobHasNoTargetException>(() => NewJob(JobStatusEnum.Setup).SetJobStatus(JobStatusEnum.Production));
            Assert.Throws<JobStatusTransitionNotAllowedException>(() => NewJob(JobStatusEnum.Basic).SetJobStatus(JobStatusEnum.Production));
        }

        [Fact]
        public void TemplateRejectsATooLongName()
        {
            // A 256-character name fails validation while the template is being constructed.
            Assert.Throws<System.ComponentModel.DataAnnotations.ValidationException>(() => new Template(new string('x', 256), "", JobStatusEnum.Setup,
                JobTypeEnum.PaintsSingleStandard, "u", false, null!, null!, null!, null!, [], [], new Dictionary<string, string>()));
        }

        [Fact]
        public void EvaluationAttributesAreFoundByOidWithTheirTexts()
        {
            // The lookup by AttributeOid returns the DeltaLab entry with its display text "dLab";
            // an unknown Guid returns false with a null result.
            Assert.True(EvaluationAttributeTypeEnum.TryGetFromAttributeOid(EvaluationAttributeTypeEnum.DeltaLab.AttributeOid, out var found));
            Assert.Equal("dLab", found!.DisplayName);
            Assert.False(EvaluationAttributeTypeEnum.TryGetFromAttributeOid(Guid.NewGuid(), out var missing));
            Assert.Null(missing);
        }

        [Fact]
        public void SpectrumTakesItsSpecularComponentFromTheGeometryWhenUnset()
        {
            // Without an explicit component, the D8Sce geometry implies Sce; an explicit Sci
            // overrides the geometry, and FortyFiveZero implies no component at all.
            Assert.Equal(SpecularComponentEnum.Sce, new Spectrum(null, GeometryTypeEnum.D8Sce, MeasuringModeEnum.M0, "").GetEffectiveSpecularComponent());
            Assert.Equal(SpecularComponentEnum.Sci, new Spectrum(null, GeometryTypeEnum.D8Sce, MeasuringModeEnum.M0, "", SpecularComponentEnum.Sci).GetEffectiveSpecularComponent());
            Assert.Null(Spectrum.ComponentOf(GeometryTypeEnum.FortyFiveZero));
        }

        // Production assessment domain

        [Fact]
        public void AssessmentConversionsRoundTripAndTargetSpectraNeedValues()
        {
            // Corrected survives the trip into the assessment enum and back, and the explicit
            // string conversion accepts a type's name but throws on an unknown one.
            Assert.Equal(BandpassCorrectedState.Corrected,
                BandpassCorrectedState.Corrected.ConvertToProductionAssessment().ConvertToSpectrometer());
            Assert.Equal(AssessmentTypeEnum.StandardCreation, (AssessmentTypeEnum)(AssessmentType)"StandardCreation");
            Assert.ThrowsAny<Exception>(() => (AssessmentType)"NoSuchType");

            AssessmentRequest Request(double[][] spectra) => new(AssessmentTypeEnum.ColorimetricWithRecipe, AssessmentContainerTypeEnum.ColorQualityJob,
                null!, "b", "s", "", null!, new AssessmentRequestTarget("t", spectra, null!, null, null, null), null!, null!, null!);
            // One spectrum holding 0.5 counts as target spectra; a single empty spectrum does not.
            Assert.True(Request([[0.5]]).HasTargetSpectra);
            Assert.False(Request([[]]).HasTargetSpectra);
        }

        // Color Quality entities

        [Fact]
        public void CqSpectrumConditionCombinesFilterAndCutoffFromItsCode()
        {
            // Cutoff 420 gives M2_420, 100 gives M2, -1 gives M1, 0 gives M0, and any other code,
            // such as -999, gives Wildcard.
            FilterTypeCombined Combined(int? cutOff) => new CQSpectrumCondition { CutOff = cutOff }.GetFilterTypeCombined();
            Assert.Same(FilterTypeCombined.M2_420, Combined(420));
            Assert.Same(FilterTypeCombined.M2, Combined(100));
            Assert.Same(FilterTypeCombined.M1, Combined(-1));
            Assert.Same(FilterTypeCombined.M0, Combined(0));
            Assert.Same(FilterTypeCombined.Wildcard, Combined(-999));
        }

        [Fact]
        public void CalculationModelSplitsVolumetricFlagFromEngineModel()
        {
            // 6 reads as volumetric with engine model 4, that is 6 with the bit worth 2 cleared,
            // while 5, which lacks that bit, is not volumetric; null is neither, with model Na.
            Assert.True(CQCalculationParameters.IsModelVolumetric(6));
            Assert.False(CQCalculationParameters.IsModelVolumetric(5));
            Assert.False(CQCalculationParameters.IsModelVolumetric(null));
            Assert.Equal((CQScientificEngineModelEnum)4, CQCalculationParameters.GetScientificEngineModelFromBitVector(6));
            Assert.Equal(CQScientificEngineModelEnum.Na, CQCalculationParameters.GetScientificEngineModelFromBitVector(null));
        }

        [Fact]
        public void CqConversionsMapStatesKindsAndDates()
        {
            // A null color quality state converts to Unknown, and TRANSPARENT_INK maps to the
            // TransparentInk sample kind.
            Assert.Equal(BandpassCorrectedState.Unknown, ((ColorQualityBandpassCorrectedState?)null).ConvertToSpectrometer());
            Assert.Equal(ColorQualityBandpassCorrectedState.Corrected, BandpassCorrectedState.Corrected.ConvertToColorQuality());
            Assert.Equal(CQSeSampleKindEnum.TransparentInk,
                new CQSample { ColorimetrySampleType = PRITEVIOIMETRY_SAMPLE_TYPEEnum.TRANSPARENT_INK }.GetCQSeSampleKindEnum());

            var date = new DateTime(2020, 1, 1, 8, 0, 0);
            // DateTime is an immutable struct, so the call can change date only by receiving it by
            // reference; the kind becomes Utc while the clock time stays 8:00 unconverted.
            date.UpdateDateTimeKind();
            Assert.Equal(DateTimeKind.Utc, date.Kind);
            Assert.Equal(8, date.Hour);
        }

        [Fact]
        public void LimitBlobListsFilledDeltaTypesAndFindsStoredLevels()
        {
            var blob = new CQLimitBlob();
            // After only dot gain limits are added, DotGain is the single defined delta type, and
            // level 50 finds its stored upper limit of 3.
            blob.AddDotGainBreakdownLimits([new CQBreakdownLimit { Breakdownlevel = 50, Lower = 1, Upper = 3 }]);
            Assert.Equal(new[] { CQDELTA_TYPEEnum.DotGain }, blob.GetDefinedDeltaTypes());
            Assert.Equal(3, blob.GetDotGainBreakdownLimit(50).Upper);
            // Asking about a delta type with no limits throws InvalidOperationException rather
            // than returning false.
            Assert.Throws<InvalidOperationException>(() => blob.HasFilledLimitBlob(CQDELTA_TYPEEnum.MidToneSpread));
        }

        // A white tile typed with the user's decimal comma is stored with its own value, not read
        // as a thousands-grouped number ten times too large.
        [Fact]
        public void WhiteTileSpectrumWithDecimalCommaKeepsItsValues()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German formatting uses the comma as its decimal separator, the case this test needs;
            // the previous culture is restored in finally so later tests on the thread parse as
            // before.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                bool sciValid = false, sceValid = false;
                string sci = "old", sce = "old";
                MelvatiaWhiteTileSpectrumConverter.ValidateSpectrum2("I x 0,5 0,6", "I", true, ref sciValid, ref sceValid,
                    (m, t) => { }, 2, ref sci, ref sce, true, true);
                Assert.True(sciValid);
                // The values come back as 0.500 and 0.600 with a decimal point, whatever culture
                // they were typed in.
                Assert.Equal("0.500 0.600", sci);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
