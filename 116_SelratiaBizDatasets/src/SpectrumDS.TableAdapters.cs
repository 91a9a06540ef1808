// The TableAdapter of SpectrumDS. 051's FileConversionForm imports this namespace but calls no
// adapter member, so the adapter holds none.
namespace Selratia.Biz.Datasets.SpectrumDSTableAdapters
{
    [System.ComponentModel.DesignerCategory("code")]
    public partial class SpectrumTableAdapter : System.ComponentModel.Component
    {
    }
}
