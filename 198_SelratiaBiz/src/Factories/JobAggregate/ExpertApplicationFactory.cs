/*
 * Copies expert-system application entries, singly or as a list. Each entry is rebuilt through the
 * overload that assigns its five fields onto a new instance from the base factory, so no output
 * element is a source element.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class ExpertApplicationFactory : EntityFactoryBase<ExpertApplication>, IExpertApplicationFactory
	{
		/// <inheritdoc />
		public ExpertApplication Create(ExpertApplication expertApplication)
		{
			Check.ArgumentNullCheck(expertApplication, nameof(expertApplication), nameof(Create));

			return Create(
				expertApplication.ApplicationOid,
				expertApplication.Name,
				expertApplication.TreatAs,
				expertApplication.DefaultApplication,
				expertApplication.KeepBadIngredientsOrDefault);
		}

		/// <inheritdoc />
		public List<ExpertApplication> Create(IReadOnlyCollection<ExpertApplication> expertApplications)
		{
			Check.ArgumentNullCheck(expertApplications, nameof(expertApplications), nameof(Create));

			List<ExpertApplication> result = new();

			// Each element is copied through the single-item Create, so a null element fails that
			// method's argument check. The output keeps the input's order, and an empty collection
			// yields an empty list.
			foreach (var expertApplication in expertApplications)
			{
				result.Add(Create(expertApplication));
			}

			return result;
		}

		/// <inheritdoc />
		public ExpertApplication Create(Guid applicationOid, string name, int treatAs, bool defaultApplication, bool keepBadIngredients)
		{
			var result = Create();
			result.ApplicationOid = applicationOid;
			result.Name = name;
			result.TreatAs = treatAs;
			result.DefaultApplication = defaultApplication;
			// The caller's keepBadIngredients value goes into KeepBadIngredientsOrDefault
			// unchanged.
			result.KeepBadIngredientsOrDefault = keepBadIngredients;
			return result;
		}
	}
}
