/*
 * Copies expert-system parameter entries, singly or as a list. The single-item copy reads all
 * eight fields of the source and passes them to the field-by-field overload, which writes them
 * onto a new base-factory instance. The list copy uses the same path for each element.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class ExpertSystemParameterFactory : EntityFactoryBase<ExpertSystemParameter>, IExpertSystemParameterFactory
	{
		/// <inheritdoc />
		public ExpertSystemParameter Create(ExpertSystemParameter expertSystemParameter)
		{
			Check.ArgumentNullCheck(expertSystemParameter, nameof(expertSystemParameter), nameof(Create));

			return Create(
				expertSystemParameter.ExpertKeyOid,
				expertSystemParameter.ExpertKey,
				expertSystemParameter.LimitKind,
				expertSystemParameter.DefaultValue,
				expertSystemParameter.Memo,
				expertSystemParameter.ExpertOptionOid,
				expertSystemParameter.ExpertGroupOid,
				expertSystemParameter.ApplicationOid);
		}

		/// <inheritdoc />
		public List<ExpertSystemParameter> Create(IReadOnlyCollection<ExpertSystemParameter> expertSystemParameterList)
		{
			Check.ArgumentNullCheck(expertSystemParameterList, nameof(expertSystemParameterList), nameof(Create));

			List<ExpertSystemParameter> result = new();

			// Elements are copied one by one through the single-item Create, so the result has the
			// same count and order as the input. A null element fails the argument check in that
			// method.
			foreach (var expertSystemParameter in expertSystemParameterList)
			{
				result.Add(Create(expertSystemParameter));
			}

			return result;
		}

		/// <inheritdoc />
		public ExpertSystemParameter Create(Guid expertKeyOid, string expertKey, EXPERT_LIMITKIND limitKind, double defaultValue, string memo, Guid expertOptionOid, Guid expertGroupOid, Guid applicationOid)
		{
			// No field is validated: the key, limit kind, default value, memo and the three linked
			// ids are stored as given.
			var result = Create();
			result.ExpertKeyOid = expertKeyOid;
			result.ExpertKey = expertKey;
			result.LimitKind = limitKind;
			result.DefaultValue = defaultValue;
			result.Memo = memo;
			result.ExpertOptionOid = expertOptionOid;
			result.ExpertGroupOid = expertGroupOid;
			result.ApplicationOid = applicationOid;
			return result;
		}
	}
}
