using System;
using System.Data;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// A marked point on an artwork sample. The IComparable implementation lets points be sorted.
	/// </summary>
	public interface IMeasurementPoint : 
		IBO, IComparable<IBO>
	{
		Guid MeasurementPointOID { get; set; }
		Guid ArtworkSampleOID { get; set; }
		MEASUREMENT_POINT_TYPE Type { get; set; }
		MEASUREMENT_POINT_SHAPE Shape { get; set; }
		/// <summary>
		/// The point's position and size on the artwork.
		/// </summary>
		double X_Coord { get; set; }
		double Y_Coord { get; set; }
		string Label { get; set; }
		string FullName { get; set; }
		int SortOrder { get; set; }
		double Width { get; set; }
		double Height { get; set; }

		/// <summary>
		/// The name is the user defined 'name' if that isn't set then the 'fullname' will be returned
		/// </summary>
		string Name { get; }

		DataSet DataSet { get; }
		DataRow DataRow { get; }

		IArtworkSample ArtworkSample { get; }

		/// <summary>
		/// Removes the point's row from its DataSet.
		/// </summary>
		void Delete();

        // checks Label and Fullname each save
        int ModificationVersion { get; }
    }
}
