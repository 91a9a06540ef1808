using System.Drawing;
using System.Drawing.Drawing2D;
using System;

namespace Selratia.Graphic
{
	/// <summary>
	/// Rounded-rectangle helpers. A radius of zero or less draws plain corners, and a radius of at
	/// least half the shorter side draws a capsule.
	/// </summary>
	public static class ExtendedGraphics
	{
		/// <summary>
		/// The int overloads only convert to float and delegate, so both overloads draw identical
		/// shapes.
		/// </summary>
		public static void FillRoundRectangle(this Graphics graphics, Brush brush, int x, int y, int width, int height, int radius)
		{
			var fx = Convert.ToSingle(x);
			var fy = Convert.ToSingle(y);
			var fwidth = Convert.ToSingle(width);
			var fheight = Convert.ToSingle(height);
			var fradius = Convert.ToSingle(radius);
			FillRoundRectangle(graphics, brush, fx, fy, fwidth, fheight, fradius);
		}

		public static void FillRoundRectangle(this Graphics graphics, Brush brush, float x, float y, float width, float height, float radius)
		{
			// The GraphicsPath is created on every call and is not disposed here.
			var path = GetRoundedRect(new RectangleF(x, y, width, height), radius);
			graphics.FillPath(brush, path);
		}

		public static void DrawRoundRectangle(this Graphics graphics, Pen pen, int x, int y, int width, int height, int radius)
		{
			var fx = Convert.ToSingle(x);
			var fy = Convert.ToSingle(y);
			var fwidth = Convert.ToSingle(width);
			var fheight = Convert.ToSingle(height);
			var fradius = Convert.ToSingle(radius);
			DrawRoundRectangle(graphics, pen, fx, fy, fwidth, fheight, fradius);
		}

		public static void DrawRoundRectangle(this Graphics graphics, Pen pen, float x, float y, float width, float height, float radius)
		{
			var path = GetRoundedRect(new RectangleF(x, y, width, height), radius);
			graphics.DrawPath(pen, path);
		}

		private static GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
		{
			// if corner radius is less than or equal to zero, 
			// return the original rectangle 
			if (radius <= 0.0F)
			{
				GraphicsPath mPath = new GraphicsPath();
				mPath.AddRectangle(baseRect);
				mPath.CloseFigure();
				return mPath;
			}

			// if the corner radius is greater than or equal to 
			// half the width, or height (whichever is shorter) 
			// then return a capsule instead of a lozenge 
			if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
				return GetCapsule(baseRect);


			// create the arc for the rectangle sides and declare 
			// a graphics path object for the drawing 
			float diameter = radius * 2.0F;
			SizeF sizeF = new SizeF(diameter, diameter);
			// A single arc rectangle is moved clockwise around the corners. The order of the X and
			// Y changes matters, because each step keeps the coordinate set by the one before.
			RectangleF arc = new RectangleF(baseRect.Location, sizeF);
			GraphicsPath path = new GraphicsPath();

			// top left arc 
			path.AddArc(arc, 180, 90);

			// top right arc 
			arc.X = baseRect.Right - diameter;
			path.AddArc(arc, 270, 90);

			// bottom right arc 
			arc.Y = baseRect.Bottom - diameter;
			path.AddArc(arc, 0, 90);

			// bottom left arc
			arc.X = baseRect.Left;
			// CloseFigure joins the last arc back to the first, so the straight edges come from
			// the lines GraphicsPath adds between consecutive arcs.
			path.AddArc(arc, 90, 90);

			path.CloseFigure();
			return path;
		}

		private static GraphicsPath GetCapsule(RectangleF baseRect)
		{
			RectangleF arc;
			GraphicsPath path = new GraphicsPath();
			try
			{
				float diameter;
				// The longer axis takes the straight sides. Each end is a half circle whose
				// diameter is the shorter side.
				if (baseRect.Width > baseRect.Height)
				{
					// return horizontal capsule 
					diameter = baseRect.Height;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 90, 180);
					arc.X = baseRect.Right - diameter;
					path.AddArc(arc, 270, 180);
				}
				else if (baseRect.Width < baseRect.Height)
				{
					// return vertical capsule 
					diameter = baseRect.Width;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 180, 180);
					arc.Y = baseRect.Bottom - diameter;
					path.AddArc(arc, 0, 180);
				}
				else
				{
					// return circle 
					path.AddEllipse(baseRect);
				}
			}
			catch (Exception)
			{
				// When adding the arcs fails, an ellipse filling the rectangle is drawn instead.
				// Any arc already added stays in the path.
				path.AddEllipse(baseRect);
			}
			finally
			{
				// The figure is closed in every case, including after the fallback ellipse.
				path.CloseFigure();
			}
			return path;
		}

	}
}
