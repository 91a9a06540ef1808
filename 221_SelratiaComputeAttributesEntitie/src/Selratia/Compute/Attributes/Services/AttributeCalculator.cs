/*
 * Evaluates a batch of attribute requests against one sample measurement by sending each request
 * to an evaluator looked up by attribute id. Evaluate gets the evaluator map from the injected
 * CalculatorMapper and converts each request's settings DTO through Create. It gathers the results
 * in request order into the returned evaluation DTO.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Evaluators;
using System;
using System.Collections.Generic;

namespace Selratia.Compute.Attributes.Services
{
    public class AttributeCalculator : IAttributeCalculator
    {
        private readonly CalculatorMapper calculatorMapper;

        public AttributeCalculator(CalculatorMapper calculatorMapper)
        {
            this.calculatorMapper = calculatorMapper;
        }

        public AttributeEvaluationDto Evaluate(MeasurementDto sampleMeasurement, IReadOnlyCollection<AttributeEvaluationRequestDto> requests)
        {
            Queue<IAttributeCore> attributeCores = new Queue<IAttributeCore>();

            // The map is fetched once per call and reused for every request in the batch.
            IReadOnlyDictionary<Guid, IEvaluator> evaluators = calculatorMapper.GetMap();

            foreach (AttributeEvaluationRequestDto request in requests)
            {
                // If a request's attribute id has no evaluator, the whole call throws. Results
                // already computed for earlier requests are dropped, so no partial result is
                // returned.
                if (!evaluators.TryGetValue(request.AttributeTypeCore.AttributeOid, out IEvaluator? evaluator))
                {
                    throw new Exception($"Attribute '{request.AttributeTypeCore}' does not have an evaluator defined.");
                }

                IAttributeCore attributeCore = evaluator.Calculate(sampleMeasurement, Create(request.AttributeEvaluationSettings), request.TargetMeasurement, request.WhitebaseMeasurement, request.LimitTolerance);

                // The queue keeps results in the same order as the input requests. An empty
                // request collection yields a DTO with an empty queue.
                attributeCores.Enqueue(attributeCore);
            }

            return new AttributeEvaluationDto(attributeCores);
        }

        private EvaluationSettings Create(AttributeEvaluationSettingsDto attributeEvaluationSettings)
        {
            // The three arguments before the last two are always passed as 1. KL_CMC and KC_CMC
            // fall back to 1 when null.
            return new EvaluationSettings
            (
                attributeEvaluationSettings.IlluminantObserver1,
                attributeEvaluationSettings.IlluminantObserver2,
                attributeEvaluationSettings.EvaluationKind,
                attributeEvaluationSettings.TargetColorDepthLevel,
                attributeEvaluationSettings.KubelkaMunkBoundaryCondition,
                attributeEvaluationSettings.UserWavelength,
                attributeEvaluationSettings.StandardConcentration,
                attributeEvaluationSettings.StandardThickness,
                attributeEvaluationSettings.SampleConcentration,
                attributeEvaluationSettings.SampleThickness,
                1, 1, 1,
                attributeEvaluationSettings.KL_CMC ?? 1,
                attributeEvaluationSettings.KC_CMC ?? 1
            );
        }
    }
}
