/*
 * Builds the ExpertSystemParameters aggregate by delegating each child collection to its own
 * injected factory. Parameters, applications and flags are each rebuilt element by element and
 * appended to the new aggregate's lists. Copying an existing aggregate unpacks its three
 * collections and Exposed, then follows the same path as building from parts.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class ExpertSystemParametersFactory : EntityFactoryBase<ExpertSystemParameters>, IExpertSystemParametersFactory
	{
		private readonly IExpertSystemParameterFactory expertSystemParameterFactory;
		private readonly IExpertApplicationFactory expertApplicationFactory;
		private readonly IFlagsFactory flagsFactory;

		public ExpertSystemParametersFactory(
			IExpertSystemParameterFactory expertSystemParameterFactory,
			IExpertApplicationFactory expertApplicationFactory,
			IFlagsFactory flagsFactory)
		{
			this.expertSystemParameterFactory = expertSystemParameterFactory;
			this.expertApplicationFactory = expertApplicationFactory;
			this.flagsFactory = flagsFactory;
		}

		/// <summary>
		/// Returns a base-factory instance with nothing added or assigned.
		/// </summary>
		public ExpertSystemParameters CreateEmpty() => Create();

		public ExpertSystemParameters Create(ExpertSystemParameters expertSystemParameters)
		{
			Check.ArgumentNullCheck(expertSystemParameters, nameof(expertSystemParameters), nameof(Create));

			return Create(expertSystemParameters.ExpertSysParameters, expertSystemParameters.ExpertApplications, expertSystemParameters.Flags, expertSystemParameters.Exposed);
		}

		/// <summary>
		/// All three collections are checked before any work starts, so a null one fails before the
		/// aggregate is created. Exposed is not checked and may be null.
		/// </summary>
		public ExpertSystemParameters Create(IReadOnlyCollection<ExpertSystemParameter> expertSystemParameters, IReadOnlyCollection<ExpertApplication> expertApplications, IReadOnlyCollection<Flags> flagsList, Exposed exposed)
		{
			Check.ArgumentNullCheck(expertSystemParameters, nameof(expertSystemParameters), nameof(Create));
			Check.ArgumentNullCheck(expertApplications, nameof(expertApplications), nameof(Create));
			Check.ArgumentNullCheck(flagsList, nameof(flagsList), nameof(Create));

			var result = Create();

			// Items are appended to the lists of the fresh instance, so this relies on those lists
			// being present after the parameterless Create.
			result.ExpertSysParameters.AddRange(expertSystemParameterFactory.Create(expertSystemParameters));
			result.ExpertApplications.AddRange(expertApplicationFactory.Create(expertApplications));
			result.Flags.AddRange(flagsFactory.Create(flagsList));
			// Exposed is assigned as given rather than rebuilt by a factory, unlike the three
			// collections.
			result.Exposed = exposed;

			return result;
		}
	}
}
