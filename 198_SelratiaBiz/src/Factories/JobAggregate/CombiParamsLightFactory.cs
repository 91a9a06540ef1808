/*
 * Creates Light entries, each an illuminant string plus an observer integer, for combinatorics
 * parameters. Lights come either from the standard illuminant/observer pairs favoured in the
 * injected status object or from converting existing lights. Every path ends in the overload
 * taking a StdIlluminant and a StdObserver.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Domain.Constants;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class CombiParamsLightFactory : EntityFactoryBase<Light>, ICombiParamsLightFactory
	{
		private readonly IColibriStatusPoco colibriStatusPoco;

		public CombiParamsLightFactory(IColibriStatusPoco colibriStatusPoco)
		{
			this.colibriStatusPoco = colibriStatusPoco;
		}

		public List<Light> CreateDefaultLights()
		{
			var DbFavouredStdIllObs = colibriStatusPoco.DbFavouredStdIllObs;

			// With no favoured pairs, whether the array is null or empty, four fixed pairs are
			// returned in this order: D65, A, F11 and D50, each with the ten-degree observer.
			if (DbFavouredStdIllObs == null || DbFavouredStdIllObs.Length == 0)
			{
				return new List<Light>
				{
					CreateLight(StdIlluminantObserver.D65TenDegree),
					CreateLight(StdIlluminantObserver.ATenDegree),
					CreateLight(StdIlluminantObserver.F11TenDegree),
					CreateLight(StdIlluminantObserver.D50TenDegree)
				};
			}

			var result = new List<Light>();
			// OrderByDescending on a bool puts entries flagged IsDefault first, and the sort is
			// stable. So favoured [A, D65, F11] with D65 as default yields [D65, A, F11].
			foreach (var io in DbFavouredStdIllObs.OrderByDescending(io => io.IsDefault))
			{
				result.Add(CreateLight(io));
			}

			return result;
		}

		public Light CreateLight(IReadOnlyLight combiParamLight)
		{
			Check.ArgumentNullCheck(combiParamLight, nameof(combiParamLight), nameof(CreateLight));

			StdIlluminantObserver stdIlluminantObserver = combiParamLight.GetStdIlluminantObserver();

			return CreateLight(stdIlluminantObserver.Illuminant, stdIlluminantObserver.Observer);
		}

		/// <summary>
		/// Converts each light through the single-item overload and keeps the input order. An empty
		/// collection yields an empty list.
		/// </summary>
		public List<Light> CreateLight(IReadOnlyCollection<IReadOnlyLight> combiParamLights)
		{
			Check.ArgumentNullCheck(combiParamLights, nameof(combiParamLights), nameof(CreateLight));

			List<Light> result = new List<Light>();

			foreach (IReadOnlyLight combiParamLight in combiParamLights)
			{
				result.Add(CreateLight(combiParamLight));
			}

			return result;
		}

		public Light CreateLight(StdIlluminantObserver stdIlluminantObserver)
		{
			return CreateLight(stdIlluminantObserver.Illuminant, stdIlluminantObserver.Observer);
		}

		public Light CreateLight(StdIlluminant stdIlluminant, StdObserver stdObserver)
		{
			// The illuminant is converted to its string form and the observer to its int value
			// through explicit casts.
			return new Light
			{
				Illuminant = (string)stdIlluminant,
				Observer = (int)stdObserver,
			};
		}
	}
}
