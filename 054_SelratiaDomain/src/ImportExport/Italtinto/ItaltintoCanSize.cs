/*
 * Settable record, derived from ModelBase, for one can size: its size, default-can data,
 * multiplier, availability and product and binder names, with no validation or logic.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.ImportExport.Italtinto
{
	public class ItaltintoCanSize : ModelBase
	{
		public String Availability { get; set; }
		public Boolean DefaultCan { get; set; }
		public Double Multiplier { get; set; }
		public String MetaInformation { get; set; }
		public DateTime CreationDate { get; set; }
		public Double Size { get; set; }
		public Double DefaultCanSize { get; set; }
		public String ProductName { get; set; }
		public String Binder { get; set; }
	}
}
