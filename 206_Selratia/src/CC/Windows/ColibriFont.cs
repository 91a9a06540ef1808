/*
 * Exposes a System.Drawing Font through a settable property to satisfy IColibriFont.
 */
namespace CC.Windows;
using System.Drawing;
using Selratia.Biz.LocalSettings;

public class ColibriFont : IColibriFont
{
	public Font Font { get; set; }
}
