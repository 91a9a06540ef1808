/*
 * Checks AssessmentToleranceMerger's merge of request and job tolerances. The three tolerances
 * share an attribute and both illuminant/observer values, so only the spectrum evaluation tells
 * the job's second tolerance apart. The merger is built with a dummy logger and a fresh
 * AssessmentRequestKeeper.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Logging;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Xunit;

namespace Enterprise.Tests
{
    public class ProductionAssessmentTests
    {
        /// <summary>
        /// Adds the IColibriLoggerSingleton interface to DummyLogger, so the merger's constructor
        /// can take it without a real logger.
        /// </summary>
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        // The production assessment's tolerance merge rule: request tolerances come first and win; a job tolerance with
        // the same attribute, spectrum evaluation and illuminant/observer pair is dropped, others are kept.
        [Fact]
        public void MergeTolerances_request_wins_over_job_tolerance_with_same_key()
        {
            var attribute = Guid.NewGuid();
            var fromRequest = new AssessmentTolerance(attribute, new List<IAssessmentToleranceLimit>(), IlluminantObserverEnum.D65Ten, IlluminantObserverEnum.D50Ten, SpectrumEvaluationTypeEnum.D8Sci);
            var sameKeyFromJob = new AssessmentTolerance(attribute, new List<IAssessmentToleranceLimit>(), IlluminantObserverEnum.D65Ten, IlluminantObserverEnum.D50Ten, SpectrumEvaluationTypeEnum.D8Sci);
            var otherFromJob = new AssessmentTolerance(attribute, new List<IAssessmentToleranceLimit>(), IlluminantObserverEnum.D65Ten, IlluminantObserverEnum.D50Ten, SpectrumEvaluationTypeEnum.D8Sce);
            // The merger takes the request tolerances as the first argument and the job tolerances
            // as the second.
            var merger = new AssessmentToleranceMerger(new SingletonLogger(), new AssessmentRequestKeeper());

            var merged = merger.MergeTolerances(new[] { fromRequest }, new[] { sameKeyFromJob, otherFromJob });

            // The order matters: the request tolerance comes first, then the job tolerance with
            // D8Sce, which has a different key. The job tolerance with D8Sci is dropped.
            Assert.Equal(new IAssessmentTolerance[] { fromRequest, otherFromJob }, merged);
        }
    }
}
