/*
 * Hands out new Artwork_Sample entities through the shared generic factory base, under the
 * IArtworkSampleFactory contract.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
	public class ArtworkSampleFactory : EntityFactoryBase<Artwork_Sample>, IArtworkSampleFactory
	{
		#region Specific

		public Artwork_Sample CreateArtwork_Sample()
		{
			return base.Create ();
		}

		#endregion
	}
}
