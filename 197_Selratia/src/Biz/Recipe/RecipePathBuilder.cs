using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.Recipe
{
    /// <summary>
    /// Baue den Pfad und den Namen entsprechend des
    /// eingegeben Templates auf.
    /// </summary>
    public class RecipePathBuilder
    {
        /// <summary>
        /// Die eindeutige Nummer
        /// </summary>
        private int number;

        private FolderBO samplesFolder;

        /// <summary>
        /// Erhalte/Setze die eindeutige Nummer
        /// </summary>
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        public FolderBO SamplesFolder
        {
            get
            {
                return samplesFolder;
            }

            set
            {
                samplesFolder = value;
            }
        }

        /// <summary>
        /// Expands a naming template into "folder/name" for a recipe calculated against a standard.
        /// Order matters: path and name tags are replaced before the generic tags, and
        /// &lt;If-Less(...)&gt; is resolved last, so any tag text left inside a condition has
        /// already been expanded. customProperties is not read here.
        /// </summary>
        public string GetRecipePathAndName(string naming, SampleDS standardSample, BatchRecipeCalculator.CalculationResult recipe, PropertiesBO customProperties = null)
        {
            #region Settings zusammenbauen
            StringBuilder recipeName = new StringBuilder(naming);

            ReplaceKeyValues(recipeName, "Standard", EscapeChars(standardSample.Sample[0].Name).Trim());

            // Each pass replaces only the first <StandardFolder...> tag, so the loop runs until
            // none is left. Every tag may carry its own section selection.
            while (recipeName.ToString().IndexOf("<StandardFolder", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplacePath(recipeName, recipeName.ToString().IndexOf("<StandardFolder", StringComparison.Ordinal), GetFolderOfSample(standardSample));
            }

            ReplaceKeyValues(recipeName, "Template", EscapeChars(recipe.Template.Name).Trim());

            while (recipeName.ToString().IndexOf("<TemplateFolder", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplacePath(recipeName, recipeName.ToString().IndexOf("<TemplateFolder", StringComparison.Ordinal), recipe.Template.FolderPath);
            }

            ReplaceKeyValues(recipeName, "ColorantSet", EscapeChars(recipe.Template.ColorantSetBO.ColorantSet[0].Name).Trim());

            // The binder name comes from the first solid recipe row. When the ingredient is not in
            // the colorant set, "<???>" is written in its place. A trade name wins over the plain
            // name.
            var ingredientRow = recipe.Template.ColorantSetBO.Ingredient.FindByIngredient_OID(recipe.TheRecipe.SolidRecipe[0].Ingredient_OID);
            var ingredientName = ingredientRow == null ? "<???>" : (ingredientRow.IsTradeNameNull() ? ingredientRow.Name : ingredientRow.TradeName);
            ReplaceKeyValues(recipeName, "Binder", EscapeChars(ingredientName).Trim());

            // Number is inserted with invariant culture, so the running number never gets group
            // separators.
            while (recipeName.ToString().IndexOf("<Number>", StringComparison.Ordinal) != -1)
            {
                recipeName.Replace("<Number>", number.ToString(CultureInfo.InvariantCulture));
            }

            while (recipeName.ToString().IndexOf("<L-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<L-Value", StringComparison.Ordinal), standardSample.Sample[0].L);
            }

            while (recipeName.ToString().IndexOf("<A-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<A-Value", StringComparison.Ordinal), standardSample.Sample[0].a);
            }

            while (recipeName.ToString().IndexOf("<B-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<B-Value", StringComparison.Ordinal), standardSample.Sample[0].b);
            }

            while (recipeName.ToString().IndexOf("<C-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<C-Value", StringComparison.Ordinal), standardSample.Sample[0].C);
            }

            while (recipeName.ToString().IndexOf("<H-Value", StringComparison.Ordinal) != -1)
            {
                // Hue is capped at 360. A hue that rounds to 360 or more becomes 0, so 359.6 with
                // the step format ",0" yields "0".
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<H-Value", StringComparison.Ordinal), standardSample.Sample[0].h, 360);
            }

            ReplaceUser(recipeName);

            ReplaceGroup(recipeName);

            ReplaceDate(recipeName);

            // Handled last. Each call removes the whole block up to its matching '>', so the loop
            // ends even when the condition cannot be parsed; the block then becomes empty text.
            while (recipeName.ToString().IndexOf("<If-Less(", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceIfLess(recipeName, recipeName.ToString().IndexOf("<If-Less(", StringComparison.Ordinal), standardSample.Sample[0]);
            }

            #endregion

            return recipeName.ToString();
        }

        /// <summary>
        /// Splits at the last '/'. For "A/B/Name", path is "A/B" and name is "Name". Without a '/',
        /// path is null and the whole string is the name.
        /// </summary>
        public static void SplitPathAndName(string recipePathAndName, out string path, out string name)
        {
            int index = recipePathAndName.LastIndexOf('/');
            path = null;
            if (index == -1)
            {
                name = recipePathAndName;
                return;
            }

            name = recipePathAndName.Substring(index + 1);
            path = recipePathAndName.Substring(0, index);
        }

        public static string GetRecipePathAndName(SampleBO sample, string naming)
        {
            return GetRecipePathAndName(sample.Sample[0], naming);
        }

        /// <summary>
        /// Same expansion as the instance overload, for a plain sample row. It has no folder,
        /// template, colorant set, binder or number tags, so those tags stay in the result
        /// unchanged.
        /// </summary>
        public static string GetRecipePathAndName(SampleDS.SampleRow sample, string naming)
        {
            #region Settings zusammenbauen
            StringBuilder recipeName = new StringBuilder(naming);

            ReplaceKeyValues(recipeName, "Standard", EscapeChars(sample.Name).Trim());

            while (recipeName.ToString().IndexOf("<L-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<L-Value", StringComparison.Ordinal), sample.L);
            }

            while (recipeName.ToString().IndexOf("<A-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<A-Value", StringComparison.Ordinal), sample.a);
            }

            while (recipeName.ToString().IndexOf("<B-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<B-Value", StringComparison.Ordinal), sample.b);
            }

            while (recipeName.ToString().IndexOf("<C-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<C-Value", StringComparison.Ordinal), sample.C);
            }

            while (recipeName.ToString().IndexOf("<H-Value", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceValue(recipeName, recipeName.ToString().IndexOf("<H-Value", StringComparison.Ordinal), sample.h, 360);
            }

            ReplaceUser(recipeName);

            ReplaceGroup(recipeName);

            ReplaceDate(recipeName);

            while (recipeName.ToString().IndexOf("<If-Less(", StringComparison.Ordinal) != -1)
            {
                recipeName = ReplaceIfLess(recipeName, recipeName.ToString().IndexOf("<If-Less(", StringComparison.Ordinal), sample);
            }

            #endregion

            return recipeName.ToString();
        }

        /// <summary>
        /// Ersetze die unerlaubten Zeichen im Wert des Keys.
        /// key = value.
        /// Entferne die unerlaubten Zeichen im value.
        /// </summary>
        /// <param name="input">the value des Keys.</param>
        /// <returns>korrigierter Wert des Keys.</returns>
        public static string EscapeChars(string input)
        {
            // A '/' inside a value would later be read as a folder separator by SplitPathAndName,
            // so it becomes '-'.
            input = input.Replace('/', '-');

            return input;
        }

        /// <summary>
        /// Entries <parameter>startindex</parameter> up to the first '>'
        /// are replaced with the value converted to a date time string.
        /// The text after a comma is used as date format.
        ///
        /// e.g. name := <date,dd.mm.yyyy>
        /// </summary>
        /// <param name="name">The Tagged String.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="value">The value.</param>
        public static void ReplaceDate(StringBuilder name, int startIndex, DateTime value)
        {
            string formatedName = name.ToString();

            // Index of the closing '>'. When there is none, the tag is taken to run to the end of
            // the string.
            int countOfRepacesCharacters = formatedName.IndexOf('>', startIndex);

            if (countOfRepacesCharacters == -1)
            {
                countOfRepacesCharacters = name.Length - 1;
            }

            int indexOfDateForm = formatedName.IndexOf(',', startIndex);

            string form;

            // A comma after the tag's '>' belongs to later text, so it is ignored and the short
            // date pattern "d" is used. value.ToString uses the current culture.
            if (indexOfDateForm == -1 || indexOfDateForm > countOfRepacesCharacters)
            {
                form = "d";
            }
            else
            {
                form = formatedName.Substring(indexOfDateForm + 1, countOfRepacesCharacters - indexOfDateForm - 1);
            }

            name.Remove(startIndex, countOfRepacesCharacters - startIndex + 1);
            name.Insert(startIndex, value.ToString(form));
        }

        /// <summary>
        /// Ersetzet den Text im Block ab der Position <parameter>startindex</parameter> inclusive
        /// zum nächsten '>' durch den Ergebnis der IF-Bedingung.
        /// Gleicher Enddetector (>) wie in ReplaceValue
        /// </summary>
        /// <param name="name">Der Blockname</param>
        /// <param name="startIndex">Der Index des Starts des Blocks als Index des öffnenden '<' .</param>
        /// <param name="sampleRow">Die Datenzeile, auf der die Bedingung ausgerechnet wird.</param>
        public static StringBuilder ReplaceIfLess(StringBuilder name, int startIndex, SampleDS.SampleRow sampleRow)
        {
            string formatedName = name.ToString();

            int indexOfIfStart = -1;
            int indexOfIfEnd = -1;
            int indexOfConditionColumnEnd = -1;
            int indexOfConditionValueEnd = -1;
            int indexOfThenElseEnd = -1;
            int countOfOpenCharacters = 0;
            int countOfRepacesCharacters = -1;
            string resultValue = "";

            // Scans from after the opening '<'. Only characters at nesting depth 0 set the
            // markers, so '(' ')' ';' '>' inside a nested <...> tag are skipped. The first depth-0
            // '>' closes the block.
            for (int i = (startIndex + 1); i < formatedName.Length && countOfRepacesCharacters == -1; i++)
            {
                char actualChar = formatedName[i];

                if (countOfOpenCharacters == 0)
                {
                    switch (actualChar)
                    {
                        case '(':
                            indexOfIfStart = i;
                            break;

                        case ')':
                            indexOfIfEnd = i;
                            break;
                        case '>':
                            countOfRepacesCharacters = i;
                            break;

                        // Up to three ';' mark: the end of the column name, the end of the limit,
                        // and the end of the then-text. Any further ';' is ignored.
                        case ';':
                            if (indexOfConditionColumnEnd == -1)
                            {
                                indexOfConditionColumnEnd = i;
                            }
                            else if (indexOfConditionValueEnd == -1)
                            {
                                indexOfConditionValueEnd = i;
                            }
                            else if (indexOfThenElseEnd == -1)
                            {
                                indexOfThenElseEnd = i;
                            }

                            break;
                    }
                }

                // Störzeichen zählen
                if (actualChar == '<')
                {
                    countOfOpenCharacters++;
                }

                if (actualChar == '>')
                {
                    countOfOpenCharacters--;
                }
            }

            if (indexOfIfStart != -1 && indexOfIfEnd != -1 && indexOfIfEnd > indexOfIfStart &&
                indexOfConditionColumnEnd != -1 && indexOfConditionValueEnd != -1 && indexOfConditionValueEnd > indexOfConditionColumnEnd)
            {
                string columnName = formatedName.Substring(indexOfIfStart + 1, indexOfConditionColumnEnd - indexOfIfStart - 1);

                string conditionValueString = formatedName.Substring(indexOfConditionColumnEnd + 1, indexOfConditionValueEnd - indexOfConditionColumnEnd - 1);

                string thenText;
                string elseText = "";

                if (indexOfThenElseEnd == -1)
                {
                    thenText = formatedName.Substring(indexOfConditionValueEnd + 1, indexOfIfEnd - indexOfConditionValueEnd - 1);
                }
                else
                {
                    thenText = formatedName.Substring(indexOfConditionValueEnd + 1, indexOfThenElseEnd - indexOfConditionValueEnd - 1);
                    elseText = formatedName.Substring(indexOfThenElseEnd + 1, indexOfIfEnd - indexOfThenElseEnd - 1);
                }

                // The column must exist in the sample row and hold a double, or the cast throws.
                // The limit is parsed with the current culture. Example: (L;50;dark;light) gives
                // "dark" when L is 42.3.
                double conditionValueOfColumn = (double)sampleRow[columnName];
                double conditionValue = double.Parse(conditionValueString);

                resultValue = conditionValueOfColumn < conditionValue ? thenText : elseText;
            }

            if (countOfRepacesCharacters == -1)
            {
                countOfRepacesCharacters = name.Length - 1;
            }

            name.Remove(startIndex, countOfRepacesCharacters - startIndex + 1);
            name.Insert(startIndex, resultValue);

            return name;
        }

        /// <summary>
        /// Schreibe in das Template das Datum ein.
        /// </summary>
        /// <param name="name">Templatename der Rezeptur.</param>
        public static void ReplaceDate(StringBuilder name)
        {
            // <Date and <CurrentDate both receive the current time. Each loop removes one tag per
            // pass until none is left.
            while (name.ToString().IndexOf("<Date", StringComparison.Ordinal) != -1)
            {
                ReplaceDate(name, name.ToString().IndexOf("<Date", StringComparison.Ordinal), DateTime.Now);
            }

            while (name.ToString().IndexOf("<CurrentDate", StringComparison.Ordinal) != -1)
            {
                ReplaceDate(name, name.ToString().IndexOf("<CurrentDate", StringComparison.Ordinal), DateTime.Now);
            }
        }

        /// <summary>
        /// Schreibe in das Template die Gruppenbezeichnung ein.
        /// </summary>
        /// <param name="name">Templatename der Rezeptur.</param>
        public static void ReplaceGroup(StringBuilder name)
        {
            // get group name 

            IUserState user = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Without a signed-in principal, <Group> tags are left as they are.
            if (user.Principal == null)
            {
                return;
            }

            var groupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupCache>().GetGroupName(user.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>()), CancellationToken.None);

            ReplaceKeyValues(name, "Group", groupName);
        }

        /// <summary>
        /// Schreibe in das Template den Benutzernamen ein.
        /// </summary>
        /// <param name="name">Templatename der Rezeptur.</param>
        public static void ReplaceUser(StringBuilder name)
        {
            IUserState user = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Without a signed-in principal, <User> tags are left as they are.
            if (user.Principal == null)
            {
                return;
            }

            string nameOfUser = user.GetUserId();

            ReplaceKeyValues(name, "User", nameOfUser);
        }

        /// <summary>
        /// Schreibe in das Template den eingegebenen Wert ein.
        /// </summary>
        /// <param name="name">Templatename der Rezeptur.</param>
        /// <param name="key">Der Bezeichner, der ersetzt werden soll</param>
        /// <param name="value">der einzutragende Text.</param>
        public static void ReplaceKeyValues(StringBuilder name, string key, string value)
        {
            string keyToken = "<" + key + ">";

            // One Replace call already replaces every occurrence. The loop only repeats when the
            // value itself contains the token.
            while (name.ToString().IndexOf(keyToken, StringComparison.Ordinal) != -1)
            {
                name.Replace(keyToken, value);
            }
        }

        /// <summary>
        /// Entries <parameter>startindex</parameter> up to the first '>'
        /// are replaced with the value rounded and converted to invariant string. <br></br>
        /// If the tag has a comma before the first '>', the text after it is used
        /// as number format.
        /// <br></br>
        /// If a second comma follows, the value is first rounded to a multiple of the
        /// number after the second comma.<br></br>
        ///
        /// e.g. name := &lt;Value,0,5&gt; yields "20" for 18.584375.
        /// Any value larger or equal than maxValue will be replaced with "0".
        ///
        /// The code does no verification, and error may result in invalid names.
        /// </summary>
        /// <param name="name">The Tagged String.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="value">The value.</param>
        /// <param name="maxValue">Values larger than this will be replaced by "0".</param>
        private static StringBuilder ReplaceValue(StringBuilder name, int startIndex, double value, double maxValue = double.MaxValue)
        {
            string formatedName = name.ToString();

            int countOfRepacesCharacters = formatedName.IndexOf('>', startIndex);

            if (countOfRepacesCharacters == -1)
            {
                countOfRepacesCharacters = name.Length - 1;
            }

            int indexOfFormat = formatedName.IndexOf(',', startIndex);

            string formattedValue;

            // Without a format the value is rounded half away from zero and written invariantly,
            // so 18.5 gives "19". A format is applied with the current culture.
            if (indexOfFormat == -1 || indexOfFormat > countOfRepacesCharacters)
            {
                formattedValue = Math.Round(value, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                string format;
                double divider = 1.0;

                int indexOfStep = formatedName.IndexOf(',', indexOfFormat + 1);

                if (indexOfStep == -1 || indexOfStep > countOfRepacesCharacters)
                {
                    format = formatedName.Substring(indexOfFormat + 1, countOfRepacesCharacters - indexOfFormat - 1);
                }
                else
                {
                    format = formatedName.Substring(indexOfFormat + 1, indexOfStep - indexOfFormat - 1);
                    // The step is parsed with the current culture, and a bad step throws. Example:
                    // <L-Value,0,5> with 18.584375 gives 18.584375/5 = 3.72, which rounds to 4,
                    // and 4*5 = 20, shown as "20".
                    divider = double.Parse(formatedName.Substring(indexOfStep + 1, countOfRepacesCharacters - indexOfStep - 1));
                }

                value = Math.Round(value / divider, MidpointRounding.AwayFromZero) * divider;
                // maxValue is only checked on the formatted path. Without a format, a hue of 360
                // stays "360".
                if (value >= maxValue)
                {
                    value = 0;
                }

                formattedValue = value.ToString(format);
            }

            name.Remove(startIndex, countOfRepacesCharacters - startIndex + 1);
            name.Insert(startIndex, formattedValue);

            return name;
        }

        /// <summary>
        /// Entries startindex up to the first '>' that does not contain a second comma
        /// are replaced with the value of value converted to invariant string.
        /// If the startIndex points to an opening bracket of a Value-tag (has two commas before the first '>',
        /// then the value is divided into sections separatted by '/'.
        /// One section is selected, which depends on the parameters for this section. <br></br>
        ///
        /// e.g. path := &lt;Value,0,3&gt; yields the first three sections. <br></br>
        ///
        /// The code does no verification, and error may result in invalid path.
        /// </summary>
        /// <param name="name">The Tagged String.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="path">The path splitted in section by '/'.</param>
        public static StringBuilder ReplacePath(StringBuilder name, int startIndex, string path)
        {
            string formatedName = name.ToString();

            int countOfRepacesCharacters = formatedName.IndexOf('>', startIndex);

            if (countOfRepacesCharacters == -1)
            {
                countOfRepacesCharacters = name.Length - 1;
            }

            string sectionsList;

            int indexOfFormat = formatedName.IndexOf(',', startIndex);

            if (indexOfFormat == -1 || indexOfFormat > countOfRepacesCharacters)
            {
                sectionsList = path;
            }
            else
            {
                int firstIndexOfSection;
                int numberOfSections = Int32.MaxValue;

                int indexOfStep = formatedName.IndexOf(',', indexOfFormat + 1);

                // One number gives the first section. Two numbers give the first section and a
                // count. Unparsable numbers fall back to the whole path.
                if (indexOfStep == -1 || indexOfStep > countOfRepacesCharacters)
                {
                    try
                    {
                        firstIndexOfSection = Int32.Parse(formatedName.Substring(indexOfFormat + 1, countOfRepacesCharacters - indexOfFormat - 1).Trim());
                    }
                    catch (Exception)
                    {
                        firstIndexOfSection = 0;
                    }
                }
                else
                {
                    try
                    {
                        firstIndexOfSection = Int32.Parse(formatedName.Substring(indexOfFormat + 1, indexOfStep - indexOfFormat - 1).Trim());
                        numberOfSections = Int32.Parse(formatedName.Substring(indexOfStep + 1, countOfRepacesCharacters - indexOfStep - 1).Trim());
                    }
                    catch (Exception)
                    {
                        firstIndexOfSection = 0;
                        numberOfSections = Int32.MaxValue;
                    }
                }

                var results = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                // A negative start counts from the end. In "a/b/c/d", -1 starts at "d".
                if (firstIndexOfSection < 0)
                {
                    firstIndexOfSection = results.Length + firstIndexOfSection;
                }

                // A negative count takes sections ending before the start. Start 3 with count -2
                // yields "b/c".
                if (numberOfSections < 0)
                {
                    firstIndexOfSection = firstIndexOfSection + numberOfSections;
                    numberOfSections = -numberOfSections;
                }

                // The start is clamped to [0, length], so an out-of-range start gives an empty
                // string and never throws.
                firstIndexOfSection = Math.Max(0, firstIndexOfSection);
                firstIndexOfSection = Math.Min(results.Length, firstIndexOfSection);

                StringBuilder valueSb = new StringBuilder(80);
                for (int i = firstIndexOfSection; i < results.Length && numberOfSections > 0; numberOfSections--, i++)
                {
                    valueSb.Append(results[i]);
                    valueSb.Append('/');
                }

                if (valueSb.Length > 0)
                {
                    // Removes the trailing '/' appended after the last section.
                    valueSb.Length--;
                }

                sectionsList = valueSb.ToString();
            }

            name.Remove(startIndex, countOfRepacesCharacters - startIndex + 1);
            name.Insert(startIndex, sectionsList);

            return name;
        }

        /// <summary>
        /// Finde den Pfad (Ordner) zu dem Standard
        /// </summary>
        /// <param name="sample">das Standardobjekt</param>
        /// <returns>Der Pfad zu dem Ordner</returns>
        private string GetFolderOfSample(SampleDS sample)
        {
            var sampleGuid = sample.Sample[0].Sample_OID;
            var folderId = Guid.Empty;

            // The first folder link of the sample wins. Without a link, "<???>" is used as the
            // folder text.
            foreach (var folderSample in sample.Folder_Sample)
            {
                if (folderSample.Sample_OID == sampleGuid)
                {
                    folderId = folderSample.Folder_OID;
                    break;
                }
            }

            if (folderId == Guid.Empty)
            {
                return "<???>";
            }

            // The folder tree is loaded once, using the type of the first sample, and then reused.
            // A tree set through SamplesFolder is used as it is.
            if (samplesFolder == null)
            {
                samplesFolder = Folders.GetFolders(FolderType.GetFolderType(sample.Sample[0].SampleType), false);
            }

            string folderPath = samplesFolder.GetFolderPath(folderId);

            // make folder más compatible with samples folder naming: no / on the start
            if (folderPath.Length > 0 && folderPath[0] == '/')
            {
                folderPath = folderPath.Substring(1);
            }

            return folderPath;
        }
    }
}
