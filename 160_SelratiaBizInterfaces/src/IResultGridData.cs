using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Interface containing the <c>IColorCoordinateLegacy</c> of a single sample and the
	/// difference to the standard/normal.
	/// </summary>
	public interface IResultGridData
	{
		IColorCoordinateLegacy ColorCoordinate { get; }
        int Sequence { get; }
        /// <summary>
        /// True for the standard's own row. Its difference values then refer to itself.
        /// </summary>
        bool IsStandardGridData { get; }
        ISample PhysicalSample { get; }
        IColorDifferenceLegacy ColorDifference { get; }
        IResultSequenceLine IResultSequenceLine { get; }
        string GetText(string attribute);
	    /// <summary>
	    /// Returns the numeric value of the attribute. GetText returns its formatted text.
	    /// </summary>
	    double GetAttributeValue(string attribute);

	}
}
