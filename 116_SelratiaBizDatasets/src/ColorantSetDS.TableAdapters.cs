// The TableAdapters of ColorantSetDS. 130's EditIngredientExpertSystemForm and
// EditCalibrationSamplesForm and 159's InkPhysicalSampleEditor import this namespace but call no
// adapter member, so the adapter holds none.
namespace Selratia.Biz.Datasets.ColorantSetDSTableAdapters
{
    [System.ComponentModel.DesignerCategory("code")]
    public partial class IngredientTableAdapter : System.ComponentModel.Component
    {
    }
}
