namespace C5
{
	using Selratia.Colorimetry;
	using Selratia.Framework.DependencyInjection;
	using C5.Interfaces;
	using C5.Utils;

	/// <summary>
	/// Registers the C5 service implementations with the DI container so consumers resolve them by
	/// interface rather than by concrete type.
	/// </summary>
	public class C5Bindings : ColibriDiBindings
	{
		/// <summary>
		/// Perform the actual registrations in method Register
		/// </summary>
		/// <param name="container">The DI-container the registration is performed in.</param>
		public override void Register(IContainer container)
		{
			container.Register<IColorimetricCalculator, ColorimetricCalculator>();
			container.Register<IImageConverter, ImageConverter>();
			container.Register<IImageService, ImageService>();
			container.Register<IDevExpressHelper, DevExpressHelper>();
		}
	}
}
