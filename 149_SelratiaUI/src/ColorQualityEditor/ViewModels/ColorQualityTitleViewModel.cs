/*
 * Holds a title and subtitle that Initialize sets together, as the only public way to change them;
 * the constructor turns off WatchPropertyChanges for this view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.ViewModels
{
  public class ColorQualityTitleViewModel : RamphastosViewModel
  {
    private string title;
    private string subTitle;
    public string Title
    {
      get => title;
      private set => SetValue(ref title, value);
    }

    public string SubTitle
    {
      get => subTitle;
      private set => SetValue(ref subTitle, value);
    }

    public ColorQualityTitleViewModel()
    {
      WatchPropertyChanges = false;
    }

    public void Initialize(string newTitle, string newSubTitle)
    {
      Title = newTitle;
      SubTitle = newSubTitle;
    }
  }
}
