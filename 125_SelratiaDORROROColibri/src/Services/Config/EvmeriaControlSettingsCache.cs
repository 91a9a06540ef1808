/*
 * Holds Evmeria Control settings in memory as plain get/set properties with no logic of their own.
 * EvmeriaControlConfig.WriteToCache fills the path, day count and weighting values.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;

namespace Selratia.DORRORO.Colibri.Services.Config
{
    public class EvmeriaControlSettingsCache : IEvmeriaControlSettingsCache
    {
        /// <summary>
        /// Like ColibriUser and ColibriEncryptedPassword, this is not assigned by
        /// EvmeriaControlConfig.WriteToCache.
        /// </summary>
        public string ConnectionString { get; set; }
            
        public string ColibriUser { get; set; }
        
        public string ColibriEncryptedPassword { get; set; }
        
        public string RecipeDestinationPathOverride { get; set; }
        public string RecipeSavePathSchemaOverride { get; set; }
        public int? NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted { get; set; }
        public double? DeltaEPenaltyWeighting { get; set; }
        public double? MetamerismPenaltyWeighting { get; set; }
        public double? BatchAdditionPenaltyWeighting { get; set; }
    }
}
