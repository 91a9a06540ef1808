/*
 * Settable record, derived from ModelBase, for one tint recipe: tint, chart and binder names,
 * colorant entries, L/A/B values, price, creation date and dosage unit. It holds no validation or
 * logic.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.ImportExport.Italtinto
{
	public class ItaltintoRecipe : ModelBase
	{
		public String TintName { get; set; }
		public String ColorChart { get; set; }
		public String Binder { get; set; }
		/// <summary>
		/// Up to six colorants are held as numbered name and amount pairs. Amounts are strings, so
		/// no numeric parsing or range check happens here.
		/// </summary>
		public String ColorantAmount1 { get; set; }
		public String ColorantName1 { get; set; }
		public String ColorantAmount2 { get; set; }
		public String ColorantName2 { get; set; }
		public String ColorantAmount3 { get; set; }
		public String ColorantName3 { get; set; }
		public String ColorantAmount4 { get; set; }
		public String ColorantName4 { get; set; }
		public String ColorantAmount5 { get; set; }
		public String ColorantName5 { get; set; }
		public String ColorantAmount6 { get; set; }
		public String ColorantName6 { get; set; }
		public String MetaInfomration { get; set; }
		/// <summary>
		/// Stored as plain doubles, with no range enforced.
		/// </summary>
		public Double L { get; set; }
		public Double A { get; set; }
		public Double B { get; set; }
		public DateTime CreationDate { get; set; }
		public Double Price { get; set; }
		public DOSAGE_UNIT DosageUnit { get; set; }
	}
}
