/*
 * A Windows plot surface that shows a tooltip for the mouse position and lets a click pick a
 * nearby selectable drawable. Mouse moves run every interaction, then, when the coordinates
 * tooltip is active and the pointer is inside the plot area, the tooltip printer builds text from
 * world coordinates. A mouse up turns the click into a world position and a 10-pixel tolerance
 * box, gathers the selectable drawables inside it and raises the select event with the chosen
 * one's data object. When the parent is a CIELabChartStatic, its SwapAxes flag decides which axis
 * pair converts screen points.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls;
using NPlot;

namespace Selratia.NPlotPlus
{
	public class SelectablePlotSurface2D : NPlot.Windows.PlotSurface2D
	{
		/// <summary>
		/// Key under which select handlers are stored in the inherited Events list.
		/// </summary>
		private static readonly object EventSelect = new object();

		public delegate string ToolTipPrinter(Point screenPosition);
		/// <summary>
		/// Assigned once in the constructor; DoMouseMove calls it to get the tooltip text.
		/// </summary>
		public readonly ToolTipPrinter CurrentToolTipPrinter;

		public enum ToolTipTypeEnum { DateTime, Position, ClosestSelectable }
		private const ToolTipTypeEnum DefaultToolTipType = ToolTipTypeEnum.ClosestSelectable;

		public SelectablePlotSurface2D()
		{
			CurrentToolTipPrinter = DefaultToolTipPrinter;
		}

		/// <summary>
		/// Setting true forces the DateTime tooltip type; setting false falls back to
		/// ClosestSelectable only when the type was DateTime, so a Position choice is kept.
		/// </summary>
		public override bool DateTimeToolTip
		{
			get { return dateTimeToolTip_; }
			set
			{
				if (value)
				{
					ToolTipType = ToolTipTypeEnum.DateTime;
				}
				else if (ToolTipType.Equals(ToolTipTypeEnum.DateTime))
				{
					ToolTipType = ToolTipTypeEnum.ClosestSelectable;
				}
				dateTimeToolTip_ = value;
			}
		}

		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public ToolTipTypeEnum ToolTipType { get; set; } = DefaultToolTipType;

		/// <summary>
		/// Under a CIELabChartStatic parent without SwapAxes, posWorld is ignored and recomputed
		/// from the screen point with the axes picked by XAxisCMode and YAxisCMode, prefixed by
		/// "Δ"; a mode with no matching axis yields NaN. Any NaN coordinate is left out, so X NaN
		/// and Y 2 prints only the Y part.
		/// </summary>
		private string PrintToolTipPosition(PointD posWorld, Point posScreen)
		{
			StringBuilder txt = new StringBuilder();
			PointD pos = posWorld; // World position
			CIELabChartStatic cie = Parent as CIELabChartStatic;
			if (cie != null && !cie.SwapAxes) // the CIELabChartStatic rotates the axis
			{
				txt.Append("Δ");
				pos = new PointD();
				PhysicalAxis physAxisX = null;
				switch (XAxisCMode)
				{
					case ShowCoordMode.XAxis1:
						physAxisX = PhysicalXAxis1Cache;
						break;
					case ShowCoordMode.XAxis2:
						physAxisX = PhysicalXAxis2Cache;
						break;
				}
				PhysicalAxis physAxisY = null;
				switch (YAxisCMode)
				{
					case ShowCoordMode.YAxis1:
						physAxisY = PhysicalYAxis1Cache;
						break;
					case ShowCoordMode.YAxis2:
						physAxisY = PhysicalYAxis2Cache;
						break;
				}
				pos.X = physAxisX?.PhysicalToWorld(posScreen, true) ?? double.NaN;
				pos.Y = physAxisY?.PhysicalToWorld(posScreen, true) ?? double.NaN;
			}
			txt.Append("(");
			if (!double.IsNaN(pos.X))
			{
				// TooltipFctr scales the coordinates only here, not the selectable positions
				// listed below.
				txt.Append((TooltipFctr * pos.X).ToString(TooltipFmt));
				if (!double.IsNaN(pos.Y)) txt.Append("; ");
			}
			if (!double.IsNaN(pos.Y))
				txt.Append((TooltipFctr * pos.Y).ToString(TooltipFmt));
			txt.Append(")");
			return txt.ToString();
		}

		public string DefaultToolTipPrinter(Point screenPosition)
		{
			String txt = "";
			TransformPositionNDistanceScreenToWorldCoords(screenPosition, 10,
				out PointD posWorld, out double distWorldX, out double distWorldY);
			switch (ToolTipType)
			{
				case ToolTipTypeEnum.Position:
					txt = PrintToolTipPosition(posWorld, screenPosition);
					break;

				case ToolTipTypeEnum.DateTime:
					// The world X value is read as DateTime ticks.
					DateTime dt = new DateTime((long)posWorld.X);
					txt = dt.ToShortDateString() + " " + dt.ToLongTimeString() + Environment.NewLine + posWorld.Y.ToString("f4");
					break;

				case ToolTipTypeEnum.ClosestSelectable:
					StringBuilder sb = new StringBuilder();
					// The position text makes the builder non-empty, so each matching selectable
					// starts on its own line; selected ones are marked with "> ".
					sb.Append(PrintToolTipPosition(posWorld, screenPosition));
					foreach (object d in Ps.Drawables)
					{
						if (d is ISelectable selectable && IsClose(posWorld, selectable.WorldPosition, distWorldX, distWorldY))
						{
							if (sb.Length != 0) sb.Append('\n');
							if (selectable.Selected) sb.Append("> ");
							sb.Append(selectable.ToolTipText);
							sb.Append(" (");
							sb.Append(selectable.WorldPosition.X.ToString(TooltipFmt));
							sb.Append("; ");
							sb.Append(selectable.WorldPosition.Y.ToString(TooltipFmt));
							sb.Append(")");
						}
					}
					txt = sb.ToString();
					break;
			}
			return txt;
		}

		public event EventHandler SelectHandler
		{
			add
			{ Events.AddHandler(EventSelect, value); }

			remove
			{ Events.RemoveHandler(EventSelect, value); }
		}

		/// <summary>
		/// Raises the select event of this PlotSurface2D.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnSelect(SelectEventArgs e)
		{
			// A missing entry means no handler is registered, so nothing is raised.
			EventHandler eh = (EventHandler)(Events[EventSelect]);
			eh?.Invoke(this, e);
		}

		public override void DoMouseMove(MouseEventArgs e, Control ctr)
		{
			bool allInteractionRepaintFlag = false;

			foreach (Interactions.Interaction i in interactions_)
			{
				// The OR assignment still calls every interaction, and at most one refresh
				// follows.
				allInteractionRepaintFlag |= i.DoMouseMove(e, ctr, LastKeyEventArgs);
			}
			if (allInteractionRepaintFlag)
			{
				Refresh();
			}

			if (Coordinates.Active)
			{
				Point pp = new Point(e.X, e.Y);
				if (Ps.PlotAreaBoundingBoxCache.Contains(pp))
				{
					// The tooltip stays visible only while the pointer is inside the plot area.
					Coordinates.ShowAlways = true;
					if (CurrentToolTipPrinter != null)
					{
						String ttt = CurrentToolTipPrinter(pp);
						Coordinates.SetToolTip(this, ttt);
					}
				}
				else
				{
					Coordinates.ShowAlways = false;
				}
			}
		}

		/// <summary>
		/// The second axes are used unless the parent swaps axes. The tolerance comes from
		/// converting the point shifted by pixelDist on both axes: screen (100,50) with 10 becomes
		/// (110,60), and the absolute world differences give the X and Y tolerances. A null axis
		/// yields NaN, which makes IsClose false.
		/// </summary>
		public void TransformPositionNDistanceScreenToWorldCoords(
			Point screenPosition, int pixelDist, out PointD posWorld, out double distWorldX, out double distWorldY)
		{
			PhysicalAxis axisX = PhysicalXAxis2Cache;
			PhysicalAxis axisY = PhysicalYAxis2Cache;
			CIELabChartStatic cie = Parent as CIELabChartStatic;
			if (cie != null && cie.SwapAxes) // the CIELabChartStatic rotates the axis
			{
				axisX = PhysicalXAxis1Cache;
				axisY = PhysicalYAxis1Cache;
			}
			posWorld.X = axisX?.PhysicalToWorld(screenPosition, true) ?? double.NaN;
			posWorld.Y = axisY?.PhysicalToWorld(screenPosition, true) ?? double.NaN;

			Point pointPixDist = new Point(screenPosition.X + pixelDist, screenPosition.Y + pixelDist);
			double x2 = axisX?.PhysicalToWorld(pointPixDist, true) ?? double.NaN;
			double y2 = axisY?.PhysicalToWorld(pointPixDist, true) ?? double.NaN;
			distWorldX = Math.Abs(x2 - posWorld.X);
			distWorldY = Math.Abs(y2 - posWorld.Y);
		}

		public bool IsClose(
			PointD worldPos1, PointD worldPos2, double maxDistWorldX, double maxDistWorldY)
		{
			// Inclusive box test; any NaN input makes a comparison fail, so the result is false.
			return worldPos1.X >= worldPos2.X - maxDistWorldX
				&& worldPos1.X <= worldPos2.X + maxDistWorldX
				&& worldPos1.Y >= worldPos2.Y - maxDistWorldY
				&& worldPos1.Y <= worldPos2.Y + maxDistWorldY;
		}

		public override void DoMouseUp(MouseEventArgs e, Control ctr)
		{
			base.DoMouseUp(e, ctr);

			// Shift or Control clicks get only the base handling and never select.
			if ((ModifierKeys & Keys.Shift) == Keys.Shift || (ModifierKeys & Keys.Control) == Keys.Control)
			{
				return;
			}

			bool coordActive = false;
			IList<ISelectable> selectables = new List<ISelectable>();
			ISelectable selectedObject = null;
			if (Coordinates.Active)
			{
				Point pp = new Point(e.X, e.Y);
				if (Ps.PlotAreaBoundingBoxCache.Contains(pp))
				{
					TransformPositionNDistanceScreenToWorldCoords(pp, 10, out PointD posWorld, out double distWorldX, out double distWorldY);

					foreach (object drawable in Ps.Drawables)
					{
						if (drawable is ISelectable selectable && IsClose(posWorld, selectable.WorldPosition, distWorldX, distWorldY)
							&& selectable.AllowSelection)
						{
							selectedObject = selectable;
							coordActive = true;
							selectables.Add(selectable);
						}
					}
				}
				else
				{
					Coordinates.ShowAlways = false;
				}
			}

			if (coordActive)
			{
				// Overlapping candidates are cycled: the one after the last selected candidate is
				// picked, wrapping around. With three candidates and index 2 selected, index 0 is
				// chosen; with none selected, -1 + 1 gives 0. A single candidate is used directly.
				if (selectables.Count > 1)
				{
					int idxSel = -1;
					for (int i = 0; i < selectables.Count; i++)
					{
						if (selectables[i].Selected) idxSel = i;
					}
					idxSel = (idxSel + 1) % selectables.Count;
					selectedObject = selectables[idxSel];
				}
				OnSelect(new SelectEventArgs(selectedObject.DataObject));
			}
		}
	}



	/// <summary>
	/// Carries the DataObject of the selectable picked by a click.
	/// </summary>
	public class SelectEventArgs : EventArgs
	{
		public SelectEventArgs()
		{
			SelectedObject = null;
		}

		public SelectEventArgs(object selectedObj)
		{
			SelectedObject = selectedObj;
		}

		public object SelectedObject { get; set; }
	}
}
