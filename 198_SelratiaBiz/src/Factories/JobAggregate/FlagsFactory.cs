/*
 * Copies Flags entries, singly or as a list, by rebuilding each one on a fresh base-factory
 * instance with only its SwitchedOn value carried over.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class FlagsFactory : EntityFactoryBase<Flags>, IFlagsFactory
	{
		/// <inheritdoc />
		public Flags Create(Flags flags)
		{
			Check.ArgumentNullCheck(flags, nameof(flags), nameof(Create));

			return Create(flags.SwitchedOn);
		}

		/// <inheritdoc />
		public List<Flags> Create(IReadOnlyCollection<Flags> flagsList)
		{
			Check.ArgumentNullCheck(flagsList, nameof(flagsList), nameof(Create));

			List<Flags> result = new();

			// Each element goes through the single-item Create, so order and count are kept. A
			// null element fails that method's argument check.
			foreach (var flags in flagsList)
			{
				result.Add(Create(flags));
			}

			return result;
		}

		/// <inheritdoc />
		public Flags Create(bool switchedOn)
		{
			var result = Create();
			result.SwitchedOn = switchedOn;
			return result;
		}
	}
}
