using System;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

/// <summary>
/// Hand-kept, used by the business objects: the single-row IngredientCombiList table read and written as
/// the entity's IngredientCombiListData.ExcludeListOid.
/// </summary>
public partial class CombinatoricsParametersDS
{
    public partial class IngredientCombiListDataTable
    {
        /// <summary>
        /// The exclude list of the first row; Guid.Empty when there is no row or no value. Setting
        /// it adds the row when there is none.
        /// </summary>
        public Guid ExcludeListOid
        {
            get => Count > 0 && !this[0].IsExcludeListOidNull() ? this[0].ExcludeListOid : Guid.Empty;
            set
            {
                if (Count == 0)
                {
                    AddIngredientCombiListRow(NewIngredientCombiListRow());
                }

                this[0].ExcludeListOid = value;
            }
        }
    }
}
