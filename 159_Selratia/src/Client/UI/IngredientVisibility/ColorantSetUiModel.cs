/*
 * Holds an immutable pairing of a colorant set's identifier and display name, both fixed at
 * construction and exposed read-only.
 */
using System;

namespace  Selratia.Client.UI.IngredientVisibility
{
    public class ColorantSetUiModel
    {
        public ColorantSetUiModel(Guid colorantSetOid, string colorantSetName)
        {
            ColorantSetOid = colorantSetOid;
            ColorantSetName = colorantSetName;
        }

        public Guid ColorantSetOid { get; }
        public string ColorantSetName { get; }
    }
}
