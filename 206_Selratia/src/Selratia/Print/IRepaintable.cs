/*
 * Contract for drawing an object onto a supplied Graphics within a given rectangle.
 */
using System.Drawing;

namespace Selratia.Print;

public interface IRepaintable
{
	void Repaint(Graphics graphics, Rectangle bounds);
}
