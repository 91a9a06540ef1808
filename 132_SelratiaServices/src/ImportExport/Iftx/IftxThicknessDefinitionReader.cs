/*
 * Deserializes an IFTX XML stream into the InkFormulation object that the importer consumes, using
 * XmlSerializer over an XmlReader on the caller's stream. Any failure is logged and rethrown, and
 * the stream is not closed here.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.Services.ImportExport.Iftx
{
	public class IftxThicknessDefinitionReader : IIftxThicknessDefinitionReader
	{
		private readonly IColibriLoggerSingleton logger;

		public IftxThicknessDefinitionReader(IColibriLoggerSingleton logger)
		{
			this.logger = logger;
		}

		public Domain.ImportExport.Iftx.InkFormulation Read(Stream stream)
		{
			Check.ArgumentNullCheck(stream, nameof(stream), nameof(Read));

			try
			{
				var serializer = new XmlSerializer(typeof(Domain.ImportExport.Iftx.InkFormulation));
				var xmlReader = XmlReader.Create(stream);
				return (Domain.ImportExport.Iftx.InkFormulation)serializer.Deserialize(xmlReader)!;
			}
			catch (Exception exception)
			{
				logger.Error("Cannot read IFTX File:", exception);
				// A bare throw keeps the original exception and its stack trace for the caller.
				throw;
			}
		}
	}
}
