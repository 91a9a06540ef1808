/*
 * Declares a standard: a sample extended with a master standard, limits per illuminant and
 * observer, breakdown levels, history, brands, an expiration date and a recipe result. Limits can
 * be copied from the master standard or from another standard. History is read through History,
 * HistoryList and NewestStandard.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IStandard : ISample
    {
        IMasterStandard MasterStandard { get; set; }
        bool HasLimits { get; }
        bool HasOwnLimit(IIlluminantObserver illuminantObserver);
        void RemoveOwnLimits();
        bool CopyLimitsFromMasterStandard();
        bool CopyLimitsFrom(IStandard std);
        IEnumerator<ILimit> LimitEnum { get; }
        ILimit GetLimit(ICoordCalcCondition coordCalcCondition);
        /// <summary>
        /// A limit is added by illuminant name or by a full ICoordCalcCondition. GetLimit looks one
        /// up by condition, and RemoveLimit removes one by its OID.
        /// </summary>
        ILimit AddLimit(string illuminant);
        ILimit AddLimit(ICoordCalcCondition coordCalcCondition);
        ILimit[] CheckForDuplicateLimits();
        /// <summary>
        /// Adding and looking up a breakdown level take the numeric level, while
        /// RemoveBreakdownLevel takes the standard itself.
        /// </summary>
        IDependentStandard AddBreakdownLevel(double breakdownLevel);
        void RemoveBreakdownLevel(IStandard sample);
        bool HasBreakdownLevels { get; }
        IDependentStandard GetBreakdownLevel(double breakdownLevel);
        void RemoveLimit(Guid limitOid);
        int Observer { set; get; }
        IStandard Historize();
        IEnumerator<IStandard> History { get; }
        System.Collections.Generic.List<IBrand> Brands { get; }
        DateTime ExpirationDate { get; set; }
        IRecipeResult RecipeResult { get; set; }
        /// <summary>
        /// GenerateRecipe produces a recipe result, and InitRecipe starts one from a ResultDS
        /// template; RemoveRecipe and RemoveRecipeResult are separate removals.
        /// </summary>
        IRecipeResult GenerateRecipe();
        IRecipeResult InitRecipe(ResultDS template);
        void RemoveRecipe();
        void RemoveRecipeResult();
        IStandard NewestStandard { get; }
        System.Collections.Generic.List<IStandard> HistoryList { get; }
        void InitBlob();
        void CalculateContrast();
    }
}
