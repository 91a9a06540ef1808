/*
 * Hands out new Artwork_Result entities through the shared generic factory base, under the
 * IArtworkResultFactory contract.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
	public class ArtworkResultFactory : EntityFactoryBase<Artwork_Result>, IArtworkResultFactory
	{
		#region Specific

		public Artwork_Result CreateArtwork_Result()
		{
			return base.Create ();
		}

		#endregion
	}
}
