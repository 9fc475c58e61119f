/*
 * Lays out the day view. It builds one column of TimeScale-sized rows per day, placing the rows
 * relative to TopRowTime, and marks as visible the cells that fit wholly in the area. It then
 * fetches the appointments for all shown days and runs the day-view appointment calculator. The
 * results land in AppointmentViewInfos and MoreButtons, and each CalculateLayout call clears these
 * and CellsInfos and refills them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraScheduler.Drawing {
	#region SchedulerViewInfoBase
	public class SchedulerViewInfoBase {
		public SchedulerViewInfoBase(SchedulerViewBase view, SchedulerViewPainterBase painter) {
			View = view;
			Painter = painter;
		}
		public SchedulerViewBase View { get; }
		public SchedulerViewPainterBase Painter { get; }
	}
	#endregion
	#region DayViewInfo
	public class DayViewInfo : SchedulerViewInfoBase {
		public DayViewInfo(DayView view)
			: base(view, new DayViewPainter()) {
		}
		/// <summary>
		/// Hides the base View with a cast, which holds because the constructor accepts only a
		/// DayView.
		/// </summary>
		public new DayView View { get { return (DayView)base.View; } }
		public DayViewPreliminaryLayoutResult DayViewPreliminaryLayoutResult { get; } = new DayViewPreliminaryLayoutResult();
		public CellsPreliminaryLayoutResult CellsPreliminaryLayoutResult { get { return DayViewPreliminaryLayoutResult.CellsPreliminaryLayoutResult; } }
		public List<TimeRuler> TimeRulers { get { return View.TimeRulers; } }
		public List<VisuallyContinuousCellsInfo> CellsInfos { get; } = new List<VisuallyContinuousCellsInfo>();
		public AppointmentViewInfoCollection AppointmentViewInfos { get; } = new AppointmentViewInfoCollection();
		public MoreButtonCollection MoreButtons { get; } = new MoreButtonCollection();
		public virtual void CalculateLayout(Rectangle bounds, GraphicsCache cache) {
			CellsPreliminaryLayoutResult cellsResult = CellsPreliminaryLayoutResult;
			// A row is the control's font height plus 4 pixels.
			int rowHeight = View.Control.Font.Height + 4;
			cellsResult.MinRowHeight = rowHeight;
			int rulersWidth = 0;
			foreach (TimeRuler ruler in TimeRulers)
				rulersWidth += ruler.Width;
			// Rows start after the combined width of all time rulers. With the one default
			// 60-pixel ruler and a 400-pixel area, they span 60 to 400.
			Rectangle rows = Rectangle.FromLTRB(bounds.Left + rulersWidth, bounds.Top, bounds.Right, bounds.Bottom);
			cellsResult.RowsBounds = rows;
			long step = View.TimeScale.Value.Ticks;
			TimeOfDayInterval visibleTime = View.VisibleTime;
			// Example: 0:00 to 24:00 with 30-minute steps gives 48 rows. A partial step at the end
			// is dropped.
			int rowCount = (int)((visibleTime.End - visibleTime.Start).Ticks / step);
			// The row at TopRowTime sits at the top of the rows; earlier ones lie above them.
			int topRow = (int)((View.TopRowTime - visibleTime.Start).Ticks / step);
			CellsInfos.Clear();
			for (int day = 0; day < View.DayCount; day++) {
				VerticalVisuallyContinuousCellsInfo cellsInfo = new VerticalVisuallyContinuousCellsInfo();
				// Multiplying before dividing lets the columns tile without gaps. For example, 340
				// pixels over 3 days gives 0 to 113, 113 to 226 and 226 to 340, offset by
				// rows.Left.
				int left = rows.Left + rows.Width * day / View.DayCount;
				int right = rows.Left + rows.Width * (day + 1) / View.DayCount;
				for (int row = 0; row < rowCount; row++) {
					// Example: with topRow 17, row 17 sits at rows.Top and row 16 sits one row
					// height above it.
					int top = rows.Top + (row - topRow) * rowHeight;
					SchedulerViewCellBase cell = new SchedulerViewCellBase() {
						Interval = new TimeInterval(View.StartDate.AddDays(day) + visibleTime.Start + TimeSpan.FromTicks(step * row), View.TimeScale.Value),
						Bounds = new Rectangle(left, top, right - left, rowHeight)
					};
					cellsInfo.Cells.Add(cell);
					// Only cells lying wholly inside the rows count as visible; partly cut cells
					// are left out.
					if (top >= rows.Top && top + rowHeight <= rows.Bottom)
						cellsInfo.VisibleCells.Add(cell);
				}
				CellsInfos.Add(cellsInfo);
			}
			// The interval covers every shown day, and GetAppointments expands recurring patterns
			// into occurrences.
			AppointmentBaseCollection appointments = View.Control.InnerControl.GetAppointments(new TimeInterval(View.StartDate, TimeSpan.FromDays(View.DayCount)));
			AppointmentViewInfos.Clear();
			MoreButtons.Clear();
			DayViewTimeCellsAppointmentLayoutCalculator calculator = new DayViewTimeCellsAppointmentLayoutCalculator(this, new AppointmentContentLayoutCalculator(), cache);
			calculator.CalculateLayout(appointments, CellsInfos, AppointmentViewInfos, MoreButtons);
		}
	}
	public class DayViewPreliminaryLayoutResult {
		public CellsPreliminaryLayoutResult CellsPreliminaryLayoutResult { get; } = new CellsPreliminaryLayoutResult();
	}
	public class CellsPreliminaryLayoutResult {
		public int MinRowHeight { get; set; }
		public Rectangle RowsBounds { get; set; }
	}
	public class DayViewTimeCellsAppointmentLayoutCalculator : VerticalAppointmentLayoutCalculator {
		public DayViewTimeCellsAppointmentLayoutCalculator(DayViewInfo viewInfo, AppointmentContentLayoutCalculator contentCalculator, GraphicsCache cache)
			: base(viewInfo, contentCalculator, cache) {
		}
		/// <summary>
		/// The day-view calculator reports ShowShadow as true.
		/// </summary>
		protected internal override bool ShowShadow { get { return true; } }
	}
	#endregion
	#region Painters
	public class SchedulerViewPainterBase {
	}
	public class DayViewPainter : SchedulerViewPainterBase {
		public AppointmentPainter ShortAppointmentPainter { get; } = new AppointmentPainter();
	}
	public class AppointmentPainter {
		public int StatusWidth { get { return 5; } }
	}
	#endregion
	#region Cells
	public class SchedulerViewCellBase {
		public TimeInterval Interval { get; set; }
		public Rectangle Bounds { get; set; }
	}
	public class SchedulerViewCellBaseCollection : List<SchedulerViewCellBase> {
		/// <summary>
		/// Spans from the first cell's start to the last cell's end, which assumes the cells are in
		/// time order. An empty collection throws ArgumentOutOfRangeException, as an empty
		/// VisibleCells would.
		/// </summary>
		public TimeInterval Interval { get { return new TimeInterval(this[0].Interval.Start, this[Count - 1].Interval.End - this[0].Interval.Start); } }
	}
	/// <summary>
	/// One visually unbroken column of cells. Cells holds every row and VisibleCells holds those
	/// wholly on screen.
	/// </summary>
	public abstract class VisuallyContinuousCellsInfo {
		public SchedulerViewCellBaseCollection Cells { get; } = new SchedulerViewCellBaseCollection();
		public SchedulerViewCellBaseCollection VisibleCells { get; } = new SchedulerViewCellBaseCollection();
		public TimeInterval Interval { get { return Cells.Interval; } }
		public TimeInterval VisibleInterval { get { return VisibleCells.Interval; } }
		// Appointments leave a small gap at the cell's right edge.
		public virtual Rectangle GetContentBounds(int index) {
			Rectangle bounds = Cells[index].Bounds;
			return new Rectangle(bounds.Left, bounds.Top, bounds.Width - 4, bounds.Height);
		}
		public TimeInterval GetIntervalByIndex(int index) {
			return Cells[index].Interval;
		}
	}
	public class VerticalVisuallyContinuousCellsInfo : VisuallyContinuousCellsInfo {
	}
	#endregion
}
