// The TableAdapter of SpectrumDS. FileConversionForm imports this namespace but calls no
// adapter member, so the adapter holds none.
namespace Selratia.Biz.Datasets.SpectrumDSTableAdapters
{
    [System.ComponentModel.DesignerCategory("code")]
    public partial class SpectrumTableAdapter : System.ComponentModel.Component
    {
    }
}
