/*
 * Message contents for calculation traffic: a request that carries one RecipeCalcRequest, and a
 * response that carries the RecipeCalcAnswer list for it. Both hand their properties dictionary to
 * the shared base.
 */
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;

using Selratia.Services.Legacy.CalcCommons;
using System.Collections.Generic;

namespace Selratia.Services.Legacy.ServiceBus
{
	internal class ColibriCalcNodeServerRequestMessageContent : AbstractCalcNodeServerMessageContent
	{
		public ColibriCalcNodeServerRequestMessageContent(IDictionary<string, object> properties, RecipeCalcRequest request) : base(properties)
		{
			Request = request;
		}

		public RecipeCalcRequest Request { get; }
	}

	internal class ColibriCalcNodeServerResponseMessageContent : AbstractCalcNodeServerMessageContent
	{
		public ColibriCalcNodeServerResponseMessageContent(IDictionary<string, object> properties, IList<RecipeCalcAnswer> recipeCalcAnswers) : base(properties)
		{
			RecipeCalcAnswers = recipeCalcAnswers;
		}

		/// <summary>
		/// The list is stored as given, not copied, so later changes made through the caller's
		/// reference show up here.
		/// </summary>
		public IList<RecipeCalcAnswer> RecipeCalcAnswers { get; }
	}
}
