/*
 * Reads recipes from an XML document in which each /InkForm/Recipe element holds a reference
 * measurement, calculated first and second measurements, colorant elements, components and a
 * substrate measurement. The constructor loads the document once. RecipeIndex then selects the
 * recipe that every property and ingredient method reads, and its setter reselects the colorant
 * and component lists so they follow the current recipe. Each accessor runs its XPath query
 * relative to the current recipe on every call, and only those two lists are kept between calls. A
 * missing element shows up as a NullReferenceException when its text is read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Selratia.DataImport.IfrxConverter
{
    public class IfrxRecipeReader
    {
        private readonly XmlDocument doc;
        /// <summary>
        /// All Recipe elements found at load time; this list does not change after construction.
        /// </summary>
        private readonly XmlNodeList recipeList;
        /// <summary>
        /// Colorant and component nodes of the current recipe, replaced each time RecipeIndex is
        /// set.
        /// </summary>
        private XmlNodeList ingredientList;
        private XmlNodeList componentList;

        /// <summary>
        /// Absolute path to the recipe elements; the other paths are relative to one recipe node
        /// and end with a slash so that an element name can be appended.
        /// </summary>
        private const string HeaderTags = "/InkForm/Recipe";
        private const string StandardTags = "Reference/First/MeasurementValue/";
        private const string PredictedSampleTags = "ActRecipe/RezeptType/Calculated/First/MeasurementValue/";
        /// <summary>
        /// Second calculated measurement, which supplies the predicted sample's over-black
        /// spectrum.
        /// </summary>
        private const string OverBlackSpectrumTags = "ActRecipe/RezeptType/Calculated/Second/MeasurementValue/";
        private const string IngredientsTags = "ActRecipe/RezeptType/BasicMaterials/";
        private const string ComponentsTags = "ActRecipe/RezeptType/Components/";
        private const string SubstrateTags = "Substrate/PlainPaper/First/MeasValuePaper/";

        public IfrxRecipeReader(string sourceFile)
        {
            doc = new XmlDocument();
            doc.Load(sourceFile);
            recipeList = doc.SelectNodes(HeaderTags);
            // Setting the property rather than the field also loads the lists for the first
            // recipe; a document with no Recipe element fails here because index 0 yields no node.
            RecipeIndex = 0;
        }

        private int recipeIndex;

        public int RecipeIndex
        {
            get { return recipeIndex; }
            set
            {
                // The range is not checked: an index outside 0 to RecipeCount-1 gives a null node,
                // so the lookups below throw after the field has already changed.
                recipeIndex = value;
                ingredientList = recipeList[RecipeIndex].SelectNodes(IngredientsTags + "ColorantElement");
                componentList = recipeList[RecipeIndex].SelectNodes(ComponentsTags + "Component");
            }
        }

        public int RecipeCount
        {
            get { return recipeList.Count; }
        }

        // public Header
        public string Recipe_Name => recipeList[recipeIndex].SelectSingleNode("Header/Name").InnerText;
        /// <summary>
        /// Header fields come from the recipe's own Header element; the recipeIndex field and the
        /// RecipeIndex property used across these accessors always hold the same value.
        /// </summary>
        public string Recipe_Memo => recipeList[recipeIndex].SelectSingleNode("Header/Info").InnerText;

        public DateTime Recipe_CreationDate
        {
            // The Date and Time texts are joined with a space and parsed with the current culture,
            // so their format must suit the machine's locale.
            get { return DateTime.Parse(recipeList[RecipeIndex].SelectSingleNode("Header/Date").InnerText + " " + recipeList[RecipeIndex].SelectSingleNode("Header/Time").InnerText); }
        }

        public string Recipe_Owner => recipeList[recipeIndex].SelectSingleNode("Header/Owner").InnerText;

        // public Standard
        public string Standard_Name => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Header/Name").InnerText;
        public string Standard_Memo => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Header/Info").InnerText;

        public DateTime Standard_CreationDate
        {
            get { return DateTime.Parse(recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Header/Date").InnerText + " " + recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Header/Time").InnerText); }
        }

        public string Standard_Owner => recipeList[recipeIndex].SelectSingleNode(StandardTags + "Header/Owner").InnerText;
        public string Standard_Geometry => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Geometry").InnerText;
        public string Standard_Gloss => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Gloss").InnerText;
        public string Standard_PhysicalFilter => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "PhysicalFilter").InnerText;
        public string Standard_WhiteBase => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "WhiteBase").InnerText;
        public string Standard_SurfaceType => recipeList[RecipeIndex].SelectSingleNode(StandardTags + "SurfaceType").InnerText;

        public int Standard_FirstValue
        {
            // The nm suffix is removed before parsing, e.g. 400nm gives 400; a value with a
            // decimal part or another suffix throws FormatException.
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Spectrum/Start").InnerText.Replace("nm", "")); }
        }

        public int Standard_LastValue
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Spectrum/End").InnerText.Replace("nm", "")); }
        }

        public int Standard_Step
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(StandardTags + "Spectrum/Resolution").InnerText.Replace("nm", "")); }
        }

        public string Standard_Spectrum
        {
            get
            {
                string Result = "";
                XmlNodeList list = recipeList[RecipeIndex].SelectNodes(StandardTags + "Spectrum/Value");

                // Each Value element's text is appended with a semicolon after it, so values 0.12
                // and 0.15 give 0.12;0.15; and no values give an empty string.
                for (int i = 0; i < list.Count; i++)
                {
                    Result += list[i].InnerText + ";";
                }

                return Result;
            }
        }

        public int Standard_ValueCount
        {
            // Counts the same Value elements the spectrum string is built from, so it equals the
            // number of semicolons in Standard_Spectrum.
            get { return recipeList[RecipeIndex].SelectNodes(StandardTags + "Spectrum/Value").Count; }
        }


        public double Thickness
        {
            // The absolute film thickness text is parsed with the current culture and divided by
            // 1000, e.g. 1500 gives 1.5.
            get { return Double.Parse((recipeList[RecipeIndex].SelectSingleNode("ActRecipe/RezeptType/InkFilmThickness/Absolute").InnerText)) / 1000; }
        }


        // public Predicted Sample
        public string PredictedSample_Name => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Header/Name").InnerText;
        public string PredictedSample_Memo => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Header/Info").InnerText;

        public DateTime PredictedSample_CreationDate
        {
            get { return DateTime.Parse(recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Header/Date").InnerText + " " + recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Header/Time").InnerText); }
        }

        public string PredictedSample_Geometry => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Geometry").InnerText;
        public string PredictedSample_Gloss => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Gloss").InnerText;
        public string PredictedSample_PhysicalFilter => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "PhysicalFilter").InnerText;
        public string PredictedSample_WhiteBase => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "WhiteBase").InnerText;
        public string PredictedSample_SurfaceType => recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "SurfaceType").InnerText;

        public int PredictedSample_FirstValue
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Spectrum/Start").InnerText.Replace("nm", "")); }
        }

        public int PredictedSample_LastValue
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Spectrum/End").InnerText.Replace("nm", "")); }
        }

        public int PredictedSample_Step
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(PredictedSampleTags + "Spectrum/Resolution").InnerText.Replace("nm", "")); }
        }

        public string PredictedSample_SpectrumOverWhite
        {
            get
            {
                String result = "";
                // Uses the first calculated measurement; the over-black variant below differs only
                // in reading the second one.
                XmlNodeList list = recipeList[RecipeIndex].SelectNodes(PredictedSampleTags + "Spectrum/Value");

                for (int i = 0; i < list.Count; i++)
                {
                    result += list[i].InnerText + ";";
                }

                return result;
            }
        }

        public string PredictedSample_SpectrumOverBlack
        {
            get
            {
                String result = "";
                XmlNodeList list = recipeList[RecipeIndex].SelectNodes(OverBlackSpectrumTags + "Spectrum/Value");

                for (int i = 0; i < list.Count; i++)
                {
                    result += list[i].InnerText + ";";
                }

                return result;
            }
        }

        public int PredictedSample_ValueCount
        {
            // Counts only the over-white values of the first calculated measurement; the
            // over-black list is not counted here.
            get { return recipeList[RecipeIndex].SelectNodes(PredictedSampleTags + "Spectrum/Value").Count; }
        }

        // public recipe

        public int IngredientCount => ingredientList.Count;

        /// <summary>
        /// Ingredient methods take a zero-based index into the current recipe's colorant list,
        /// valid below IngredientCount; an index outside that range yields a null node and throws.
        /// </summary>
        public string GetIngredientName(int index)
        {
            return ingredientList[index].SelectSingleNode("Header/Name").InnerText;
        }

        public string GetIngredientMemo(int index)
        {
            return ingredientList[index].SelectSingleNode("Header/Info").InnerText;
        }

        public DateTime GetIngredientCreationDate(int index)
        {
            return DateTime.Parse(ingredientList[index].SelectSingleNode("Header/Date").InnerText + " " + ingredientList[index].SelectSingleNode("Header/Time").InnerText);
        }

        public double GetIngredientConcentration(int index)
        {
            // Concentration text is parsed with the current culture.
            return Double.Parse(ingredientList[index].SelectSingleNode("Concentration").InnerText);
        }

        public string GetIngredientType(int index)
        {
            return ingredientList[index].SelectSingleNode("Type").InnerText;
        }

        public double GetIngredientPastInkConcentration(int index)
        {
            // Light and heavy parts are read from the component list with the same index used for
            // the colorant list, so the two lists are paired by position and the index must also
            // be below the component count.
            return Double.Parse(componentList[index].SelectSingleNode("PartLight").InnerText);
        }

        public double GetIngredientHeavyInkConcentration(int index)
        {
            return Double.Parse(componentList[index].SelectSingleNode("PartHeavy").InnerText);
        }

        public List<String> GetIngredientNames()
        {
            List<String> result = new List<string>();

            // IngredientCount reads the current list, so the names come from whichever recipe
            // RecipeIndex selected last.
            for (int i = 0; i < IngredientCount; i++)
            {
                result.Add(ingredientList[i].SelectSingleNode("Header/Name").InnerText);
            }

            return result;
        }


        //public Substrate

        public string Substrate_Name => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Header/Name").InnerText;
        /// <summary>
        /// Substrate values come from the plain-paper measurement of the current recipe.
        /// </summary>
        public string Substrate_Memo => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Header/Info").InnerText;

        public DateTime Substrate_CreationDate
        {
            // The date and time parts are both taken from the substrate header.
            get { return DateTime.Parse(recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Header/Date").InnerText + " " + recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Header/Time").InnerText); }
        }

        public string Substrate_Geometry => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Geometry").InnerText;
        public string Substrate_Gloss => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Gloss").InnerText;
        public string Substrate_PhysicalFilter => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "PhysicalFilter").InnerText;
        public string Substrate_WhiteBase => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "WhiteBase").InnerText;
        public string Substrate_SurfaceType => recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "SurfaceType").InnerText;

        public int Substrate_FirstValue
        {
            // Strips the nm suffix in the same way as the standard's range fields.
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Spectrum/Start").InnerText.Replace("nm", "")); }
        }

        public int Substrate_LastValue
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Spectrum/End").InnerText.Replace("nm", "")); }
        }

        public int Substrate_Step
        {
            get { return Int32.Parse(recipeList[RecipeIndex].SelectSingleNode(SubstrateTags + "Spectrum/Resolution").InnerText.Replace("nm", "")); }
        }

        public string Substrate_Spectrum
        {
            get
            {
                String result = "";
                XmlNodeList list = recipeList[RecipeIndex].SelectNodes(SubstrateTags + "Spectrum/Value");

                // Same semicolon-terminated join as the standard spectrum.
                for (int i = 0; i < list.Count; i++)
                {
                    result += list[i].InnerText + ";";
                }

                return result;
            }
        }


        public int Substrate_ValueCount
        {
            // Equals the number of entries in Substrate_Spectrum.
            get { return recipeList[RecipeIndex].SelectNodes(SubstrateTags + "Spectrum/Value").Count; }
        }
    }
}
