/*
 * Averages the ASTM E313-96 whiteness attribute as a statistics attribute through the shared
 * average base.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrAverageWhitenessAstmE313Rev96 : AggregateLimitAttributeAverage<AttrWhitenessAstmE313Rev96>, IJobMeasEvalStatisticsAttr;
