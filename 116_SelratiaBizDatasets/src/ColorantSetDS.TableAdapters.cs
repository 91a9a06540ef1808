// The TableAdapters of ColorantSetDS. EditIngredientExpertSystemForm and
// EditCalibrationSamplesForm and InkPhysicalSampleEditor import this namespace but call no
// adapter member, so the adapter holds none.
namespace Selratia.Biz.Datasets.ColorantSetDSTableAdapters
{
    [System.ComponentModel.DesignerCategory("code")]
    public partial class IngredientTableAdapter : System.ComponentModel.Component
    {
    }
}
