/*
 * Draws the held image stretched to exactly the bounds passed to each Repaint call.
 */
using System.Drawing;

namespace Selratia.Print;

public class RepaintableImage : IRepaintable {
	private readonly Image image;

	public RepaintableImage(Image image) {
		this.image = image;
	}

	public void Repaint(Graphics graphics, Rectangle bounds) {
		graphics.DrawImage(image, bounds);
	}
}
