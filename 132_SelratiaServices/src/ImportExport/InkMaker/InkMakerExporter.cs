/*
 * Exports a recipe by mapping it to the import-export tools' DTO through ImportExportDtoMapper,
 * then handing that DTO to the library's InkMaker exporter, which writes it to the given stream.
 */
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using System.IO;

namespace Selratia.Services.ImportExport.InkMaker
{
	public class InkMakerExporter : IInkMakerExporter
	{
		private readonly IColibriLoggerSingleton logger;
		private readonly Selratia.ImportExportTools.Abstractions.Interfaces.InkMaker.IInkMakerExporter importExportInkMakerExporter;

		public InkMakerExporter(IColibriLoggerSingleton logger, Selratia.ImportExportTools.Abstractions.Interfaces.InkMaker.IInkMakerExporter importExportInkMakerExporter)
		{
			this.logger = logger;
			this.importExportInkMakerExporter = importExportInkMakerExporter;
		}

		public void WriteToStream(Stream outputStream, bool forCorrection, IExportRecipe recipe)
		{
			// The correction flag reaches the DTO through the mapper, alongside two empty string
			// arguments; writing and any handling of the stream happen in the delegated exporter.
			importExportInkMakerExporter.WriteToStream(outputStream, ImportExportDtoMapper.ToExportRecipe(recipe, forCorrection, "", ""));
		}
	}
}
