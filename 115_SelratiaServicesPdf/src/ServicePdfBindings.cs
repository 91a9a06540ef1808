using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Pdf;

/// <summary>Contains the PDF service bindings of the Colibri application.</summary>
public class ServicePdfBindings : ColibriDiBindings
{
	/// <summary>Do the bindings for this library.</summary>
	public override void Register(IContainer diContainer)
	{
		// Singleton: the whole process shares one instance and therefore one token.
		diContainer.Register<IPdfCreatorRestClientService, PdfCreatorRestClientService>(LifeStyle.Singleton);
		// Transient, but the singleton service captures its single instance once.
		diContainer.Register<PdfCreatorRestClientState>(LifeStyle.Transient);
	}
}
