/*
 * Turns integer return codes from scientific-engine routines into either exceptions or warnings.
 * Error codes raise ScientificEngineException, carrying a localized message and an extra integer
 * that is either an iteration count or a bad optical-data line. For batch correction, non-negative
 * codes are split into bit flags that add keyed warnings to a KeyValuePairs, and one flag is
 * returned to the caller. The explicit interface members forward to the static methods so that the
 * class can also be used through ISeRcAnalysis.
 */
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Collections;
using System.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Computation
{
    public class SeRcAnalysis : ISeRcAnalysis
    {
        /// <summary>
        /// The logger is created anew through the service locator on each access and is null when
        /// no object factory is set, which is why callers use the null-conditional operator.
        /// </summary>
        private static IColibriLogger? Log => ServiceLocator.ObjectFactory?.CreateLogger(typeof(SeRcAnalysis));

        /// <summary>
        /// Codes below zero throw. A code of 100 or more adds an input-recipe warning and keeps
        /// only its hundreds part as flags, and flag bits 0 to 4 select further warnings. Only bit
        /// 2 sets the return value. For example, rc 205 gives flags 2, so the input-recipe and
        /// binder warnings are added and the method returns false, while rc 4 adds no warning and
        /// returns true.
        /// </summary>
        public static bool AnalyzeBatchCorrectionRc(int rc, KeyValuePairs seWarnings)
        {
            // Compose and add warnings to the sePayload
            Log?.Debug("Batch correction return code: " + rc);
            bool bitArray4Notify = false;

            if (rc < 0) // return codes below zero are error return codes
            {
                string errorMessage = "";
                if (rc == -2)
                {
                    errorMessage = LiteralsResx.SINGULAR_MATRIX_IN_BATCH_CORRECTION;
                }
                else if (rc == -1)
                {
                    errorMessage = LiteralsResx.UNKNOWN_BATCHMODE_WRONGDOSAGE_OR_NORECIPE;
                }
                // Negative codes other than -1 and -2 are raised without a chosen literal, and the
                // third argument is always -1 here.
                throw new ScientificEngineException(rc, errorMessage, -1);
            }
            int bits = rc;

            if (bits >= 100)  // e.g. error in input recipe
            {
                // Integer division drops the last two digits: 305 becomes 3, and any code from 100
                // to 199 becomes 1.
                bits /= 100;
                seWarnings.Put("BATCH_CORRECTION_WARNING_1", LiteralsResx.BATCH_CORRECTION_WARNING, LiteralsResx.ERROR_IN_INPUT_RECIPE);
            }

            if (bits > 0)
            {
                // BitArray maps bit 0 to the least significant bit of the int, and bits above 4
                // are ignored. No warning key ending in 4 is used, because bit 2 sets the return
                // flag instead.
                BitArray corrWarnings = new BitArray(new int[] { bits });
                if (corrWarnings[0])  // target dosage set to minimum
                    seWarnings.Put("BATCH_CORRECTION_WARNING_2", LiteralsResx.BATCH_CORRECTION_WARNING, LiteralsResx.TARGET_DOSAGE_SET_TO_MINIMUM);
                if (corrWarnings[1])  // paste conc. to low, binder set to zero
                    seWarnings.Put("BATCH_CORRECTION_WARNING_3", LiteralsResx.BATCH_CORRECTION_WARNING, LiteralsResx.PASTE_CONC_TO_LOW_BINDER_SET_TO_ZERO);
                if (corrWarnings[2])  // CMB is used
                    bitArray4Notify = true;
                if (corrWarnings[3])  // solid content does not match
                    seWarnings.Put("BATCH_CORRECTION_WARNING_5", LiteralsResx.BATCH_CORRECTION_WARNING, LiteralsResx.PIGMENTS_OF_PS_AND_NEW_SOLID_RECIPE_DO_NOT_MATCH);
                if (corrWarnings[4])  // correction not possible
                    seWarnings.Put("BATCH_CORRECTION_WARNING_6", LiteralsResx.BATCH_CORRECTION_WARNING, LiteralsResx.BATCH_CORRECTION_NOT_POSSIBLE);
            }
            return bitArray4Notify;
        }

        /// <summary>
        /// Codes that are negative or above 300 are handed to the combinatorics analysis, which
        /// throws for every such code. A code from 0 to 2 passes silently, and a code from 3 to 300
        /// throws with iter as the extra value.
        /// </summary>
        public static void AnalyzeCalcRecipeRc(int rc, int iter)
        {
            if (rc < 0 || rc > 300)
            {
                AnalyzeCalcCombinatoricsRc(rc);
                return;
            }

            if (rc <= 2)
                return; // no error

            // Only 3 and 4 have specific messages, so a code such as 150 throws with the generic
            // text.
            string errorMessage = "Unknown error!";
            switch (rc)
            {
                case 3: errorMessage = LiteralsResx.NEFF_IS_ZERO; break;
                case 4: errorMessage = LiteralsResx.SINGULAR_MATRIX; break;
            }

            throw new ScientificEngineException(rc, errorMessage, iter);
        }

        /// <summary>
        /// Throws for every code below zero or above 300, and does nothing for codes from 0 to 300.
        /// </summary>
        public static void AnalyzeCalcCombinatoricsRc(int rc)
        {
            // Literals is used only for code -18, where the message is looked up by the key name
            // through GetLiteral instead of being read from a LiteralsResx property.
            Literals lit = Literals.Instance;

            if (rc < 0 || rc > 300)
            {

                string errorMessage = "";
                int badOpticalLine = -1;

                // -20 is tested before the general below -20 branch, and -1000000000 before it as
                // well, so those codes keep their own messages.
                if (rc == -20)
                    errorMessage = LiteralsResx.TOO_SIMILAR_INGREDIENTS;
                else if (rc == -19)
                    errorMessage = LiteralsResx.TAY6_CODE3_ERROR;
                else if (rc == -18)
                    errorMessage = lit.GetLiteral(nameof(LiteralsResx.TAY6_MEMORY_ALLOCATION_ERROR));
                else if ((rc == -12) || ((rc <= -14) && (rc >= -17)))
                    errorMessage = LiteralsResx.MEMORY_ALLOCATION_ERROR;
                else if (rc == -8)
                    errorMessage = LiteralsResx.MORE_THAN_9_PIGMENTS_TO_CORRECT;
                else if (rc == -6)
                    errorMessage = LiteralsResx.NO_COMPOSITION;
                else if (rc == -4)
                    errorMessage = LiteralsResx.NO_SUBSTRATE;
                else if (rc == -10)
                    errorMessage = LiteralsResx.NO_TARGET_SPECTRUM;
                else if (rc == 2001)
                    errorMessage = LiteralsResx.MAX_ITERATION_REACHED;
                else if (rc == 2002)
                    errorMessage = LiteralsResx.CONTRAST_TOO_LARGE;
                else if (rc == 2003)
                    errorMessage = LiteralsResx.WHITE_SUBSTRATE_DARKER_THAN_BLACK;
                else if (rc == 1000)
                    errorMessage = LiteralsResx.NEED_OPTICAL_DATA_FOR_BINDER;
                else if ((rc > 1000) && (rc <= 1099))
                    errorMessage = LiteralsResx.OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS_MISSING;
                else if (rc == -1000000000)
                    errorMessage = LiteralsResx.INPUT_ERROR;
                else if ((rc < -20) && (rc > -1000000000))
                {
                    badOpticalLine = ((rc - -1000000000 - 7) / 10);
                    errorMessage = LiteralsResx.WRONG_OPTICAL_DATA;
                }
                // Unlisted codes, such as -1, -3 or 500, still throw, with no chosen literal and
                // -1 as the extra value.
                throw new ScientificEngineException(rc, errorMessage, badOpticalLine);
            }
        }

        /// <summary>
        /// These interface members only forward to the static methods, so behaviour is the same
        /// whichever way the class is called.
        /// </summary>
        void ISeRcAnalysis.AnalyzeCalcRecipeRc(int rc, int iter)
        {
            AnalyzeCalcRecipeRc(rc, iter);
        }

        void ISeRcAnalysis.AnalyzeCalcCombinatoricsRc(int rc)
        {
            AnalyzeCalcCombinatoricsRc(rc);
        }

        bool ISeRcAnalysis.AnalyzeBatchCorrectionRc(int rc, KeyValuePairs seWarnings)
        {
            return AnalyzeBatchCorrectionRc(rc, seWarnings);
        }
    }

}
