/*
 * Display settings for QC: a Smartmatch delta type, two lights each for metamerism and colour
 * inconstancy, and a visibility check by attribute name.
 */
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
	public interface IQCDisplayData
	{
		SmartmatchDeltaType SmartmatchDeltaType { get; set; }
		ICoordCalcCondition MetamerismLight1 { get; set; }
		ICoordCalcCondition MetamerismLight2 { get; set; }
		ICoordCalcCondition ColorInconstancyLight1 { get; set; }
        ICoordCalcCondition ColorInconstancyLight2 { get; set; }
        bool IsAttributeVisible(string attributeName);
	}
}
