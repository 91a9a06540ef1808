/*
 * Holds the lookup state for one Melvatia Paint export: string-keyed concurrent dictionaries of
 * known recipes, products, brands, bases, ingredient data, illuminants and strengths, three
 * string-to-string maps, and two integer counters. Callers share one instance and read or add
 * entries directly through the exposed dictionaries, because the class adds no lookup or insert
 * logic of its own. Disposing empties the dictionaries but leaves the instance and its counters in
 * place.
 */
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using System;
using System.Collections.Concurrent;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

public class MelvatiaDataCache : IDisposable
{
    /// <summary>
    /// Every dictionary is created here and the properties have no setters, so none of them is null
    /// after construction. The default string comparer applies, so keys are case-sensitive.
    /// </summary>
    public MelvatiaDataCache()
    {
        ExistingSelveraRecipes = new ConcurrentDictionary<string, int>();
        ExistingSelveraProducts = new ConcurrentDictionary<string, MelvatiaPaintProductTable>();

        FbColorNames = new ConcurrentDictionary<string, string>();
        FbMfgProductNames = new ConcurrentDictionary<string, string>();
        FbColorNumbers = new ConcurrentDictionary<string, string>();

        ExistingBrands = new ConcurrentDictionary<string, MelvatiaPaintBrand>();

        ExistingBaseCans = new ConcurrentDictionary<string, MelvatiaPaintBaseCan>();
        ExistingBaseOther = new ConcurrentDictionary<string, MelvatiaPaintBaseOther>();

        ExistingIngredientData = new ConcurrentDictionary<string, MelvatiaPaintIngredientData>();
        ExistingIngredientExtra = new ConcurrentDictionary<string, MelvatiaPaintIngredientExtra>();
        ExistingIngredientKandS = new ConcurrentDictionary<string, MelvatiaPaintIngredientKandS>();

        ExistingIlluminants = new ConcurrentDictionary<string, MelvatiaPaintIllumTable>();

        ExistingStrengths = new ConcurrentDictionary<string, MelvatiaPaintStrength>();
            
        // Product ids start at 1, while NextFormulaDetailsKey is left at the int default of 0.
        NextProductId = 1;
    }
        

    public int NextFormulaDetailsKey { get; set; }
    public int NextProductId { get; set; }
    public ConcurrentDictionary<string, int> ExistingSelveraRecipes { get; }
    public ConcurrentDictionary<string, MelvatiaPaintProductTable> ExistingSelveraProducts { get; }
    public ConcurrentDictionary<string, string> FbColorNames { get; }
    public ConcurrentDictionary<string, string> FbColorNumbers { get; }
    public ConcurrentDictionary<string, string> FbMfgProductNames { get; }
    public ConcurrentDictionary<string, MelvatiaPaintBrand> ExistingBrands { get; }
    public ConcurrentDictionary<string, MelvatiaPaintBaseCan> ExistingBaseCans { get; }
    public ConcurrentDictionary<string, MelvatiaPaintBaseOther> ExistingBaseOther { get; }
    public ConcurrentDictionary<string, MelvatiaPaintIngredientData> ExistingIngredientData { get; }
    public ConcurrentDictionary<string, MelvatiaPaintIngredientExtra> ExistingIngredientExtra { get; }
    public ConcurrentDictionary<string, MelvatiaPaintIngredientKandS> ExistingIngredientKandS { get; }
    public ConcurrentDictionary<string, MelvatiaPaintIllumTable> ExistingIlluminants { get; }
        
    public ConcurrentDictionary<string, MelvatiaPaintStrength> ExistingStrengths { get; }

    /// <summary>
    /// Only the dictionary contents are cleared. NextProductId and NextFormulaDetailsKey keep their
    /// values and the same dictionary objects stay reachable, so a reused instance starts with
    /// empty maps but continues its counters.
    /// </summary>
    public void Dispose()
    {
        ExistingSelveraRecipes?.Clear();
        ExistingSelveraProducts?.Clear();

        FbColorNames?.Clear();
        FbColorNumbers?.Clear();
        FbMfgProductNames?.Clear();

        ExistingBrands?.Clear();

        ExistingBaseCans?.Clear();
        ExistingBaseOther?.Clear();

        ExistingIngredientData?.Clear();
        ExistingIngredientExtra?.Clear();
        ExistingIngredientKandS?.Clear();

        ExistingIlluminants?.Clear();
            
        ExistingStrengths?.Clear();
    }
}
