// Database administration
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Utils;

namespace Selratia.Database
{
    /// <summary>
    /// Recalculates the colour previews of every colorant set and saves the sets whose previews
    /// changed.
    /// </summary>
    public class UpdateColorPreviewInColorantSet : SimpleBackgroundWorker
    {
        public override void DoIt()
        {
            using (var colorantSetDo = new ColorantSetDO())
            {
                var colorantSetList = new ColorantSetListDS();
                colorantSetDo.GetColorantSetList(colorantSetList);
                foreach (ColorantSetListDS.ColorantSetRow row in colorantSetList.ColorantSet)
                {
                    var colorantSetBo = new ColorantSetBO();
                    colorantSetDo.GetColorantSet(colorantSetBo, row.ColorantSet_OID);
                    colorantSetBo.CalculateColorPreview(true);
                    if (colorantSetBo.ColorCalculationChangedDataSet)
                    {
                        colorantSetDo.SaveColorantSet(colorantSetBo);
                    }
                }
            }
        }
    }
}
