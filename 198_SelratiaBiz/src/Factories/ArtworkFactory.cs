/*
 * Hands out new Artwork entities through the shared generic factory base, under the
 * IArtworkFactory contract.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
	public class ArtworkFactory : EntityFactoryBase<Artwork>, IArtworkFactory
	{
		#region Specific

		public Artwork CreateArtwork()
		{
			return base.Create ();
		}

		#endregion
	}
}
