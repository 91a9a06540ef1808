/*
 * Fixed set of attribute type ids (gloss, instrument, serial number, filter, temperatures and
 * sample name) that Contains checks a Guid against.
 */
using System.Collections.Generic;
using System;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
	public static class GeometryInvariantAttributeTypes
	{
		private static readonly HashSet<Guid> Oids = new HashSet<Guid>
		{
			AttributeType.Gloss.AttributeOid,
			AttributeType.InstrumentSerialNumber.AttributeOid,
			AttributeType.Instrument.AttributeOid,
			AttributeType.Filter.AttributeOid ,
			AttributeType.SurfaceTemperature.AttributeOid,
			AttributeType.AmbientTemperature.AttributeOid,
			AttributeType.SampleName.AttributeOid
		};
		public static bool Contains(Guid attributeTypeOid)
		{
			return Oids.Contains(attributeTypeOid);
		}
	}
}
