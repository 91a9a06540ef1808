/*
 * Extends IIlluminantObserver with gloss subtraction flags and amounts held separately for
 * standard and sample; GetSubtractGloss and GetGlossSubtraction take a SAMPLE_TYPE instead of
 * naming either pair.
 */
using System;
using Selratia.Domain.Constants;


namespace Selratia.Biz.Interfaces
{
    public interface ICoordCalcCondition : IIlluminantObserver
    {
        Boolean SubtractGlossStd { get; set; }
        Double GlossSubtractionStd { get; set; }
        Boolean SubtractGlossSample { get; set; }
        Double GlossSubtractionSample { get; set; }
        Boolean GetSubtractGloss(SAMPLE_TYPE sampleType);
        Double GetGlossSubtraction(SAMPLE_TYPE sampleType);
        String DisplayString { get; }
    }
}
