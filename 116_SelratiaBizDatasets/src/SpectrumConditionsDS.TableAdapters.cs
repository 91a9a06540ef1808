// The TableAdapter of SpectrumConditionsDS. FileConversionForm imports this namespace but calls
// no adapter member, so the adapter holds none.
namespace Selratia.Biz.Datasets.SpectrumConditionsDSTableAdapters
{
    [System.ComponentModel.DesignerCategory("code")]
    public partial class SpectrumConditionsTableAdapter : System.ComponentModel.Component
    {
    }
}
