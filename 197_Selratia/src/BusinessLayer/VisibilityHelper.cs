/*
 * Keeps per-name settings, a step's visible flag and a GUI element's state, in rows of an untyped
 * DataTable matched by its Name column. Reads fill in defaults of true and ACTIVE, and append a
 * row when the name is missing, so reading also changes the table.
 */
using System;
using Selratia.Domain.Constants;
using System.Data;

namespace Selratia.BusinessLayer
{
    public class VisibilityHelper
    {
        /// <summary>
        /// The table must have columns with these three names, or the row indexers throw.
        /// </summary>
        private static readonly string COLUMN_STEP_IS_VISIBLE = "StepIsVisible";
        private static readonly string COLUMN_GUI_ELEMENT_STATE = "GuiElementState";
        private static readonly string COLUMN_NAME = "Name";

        /// <summary>
        /// Returns the state of the first row whose Name equals name. A row with a null Name met
        /// before any match is claimed: it gets this name and ACTIVE, and because the comparison
        /// then succeeds, ACTIVE is returned. Example: rows [null, "Save"] read for "Save" turn the
        /// first row into "Save" and return ACTIVE, leaving two "Save" rows.
        /// </summary>
        public static GUI_ELEMENT_STATE ReadGuiElementState(DataTable table, String name)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.IsNull(COLUMN_NAME))
                {
                    row[COLUMN_NAME] = name;
                    row[COLUMN_GUI_ELEMENT_STATE] = GUI_ELEMENT_STATE.ACTIVE;
                } 
                if ((string)row[COLUMN_NAME] == name)
                {
                    if (row.IsNull(COLUMN_GUI_ELEMENT_STATE))
                    {
                        row[COLUMN_GUI_ELEMENT_STATE] = GUI_ELEMENT_STATE.ACTIVE;
                    }
                    return (GUI_ELEMENT_STATE)row[COLUMN_GUI_ELEMENT_STATE];
                }
            }
            // No match and no unnamed row, so a new row with ACTIVE is appended.
            DataRow newRow = table.NewRow();
            newRow[COLUMN_NAME] = name;
            newRow[COLUMN_GUI_ELEMENT_STATE] = GUI_ELEMENT_STATE.ACTIVE;
            table.Rows.Add(newRow);
            return GUI_ELEMENT_STATE.ACTIVE;
        }

        public static bool ReadStepIsVisible(DataTable table, String name)
        {
            foreach (DataRow row in table.Rows)
            {
                // A row without a name is skipped here.
                if (!row.IsNull(COLUMN_NAME) && (string) row[COLUMN_NAME] == name)
                {
                    if (row.IsNull(COLUMN_STEP_IS_VISIBLE))
                    {
                        row[COLUMN_STEP_IS_VISIBLE] = true;
                    }
                    return (bool) row[COLUMN_STEP_IS_VISIBLE];
                }
            }
            // A missing step is appended as visible, so it reads true from now on until written
            // otherwise.
            DataRow newRow = table.NewRow();
            newRow[COLUMN_NAME] = name;
            newRow[COLUMN_STEP_IS_VISIBLE] = true;
            table.Rows.Add(newRow);
            return true;
        }

        public static void WriteStepVisibility(DataTable table, String stepName, bool isVisible)
        {
            WriteToDataTable(table, stepName, COLUMN_STEP_IS_VISIBLE, isVisible);
        }

        public static void WriteGuiElementVisibility(DataTable table, String elementName, GUI_ELEMENT_STATE elementState)
        {
            WriteToDataTable(table, elementName, COLUMN_GUI_ELEMENT_STATE, elementState);
        }

        /// <summary>
        /// Overwrites the column on the first row whose Name matches; otherwise it appends a row
        /// with only Name and that column set, leaving the other columns at their defaults.
        /// </summary>
        private static void WriteToDataTable(DataTable table, String name, String column, Object v)
        {
            foreach (DataRow row in table.Rows)
            {
                if (!row.IsNull(COLUMN_NAME) && (string)row[COLUMN_NAME] == name)
                {
                    row[column] = v;
                    return;
                }
            }
            DataRow newRow = table.NewRow();
            newRow[COLUMN_NAME] = name;
            newRow[column] = v;
            table.Rows.Add(newRow);
        }
    }
}
