/*
 * Places appointments in columns of time cells. A core calculator turns each appointment into the
 * first and last cell it covers, with percent offsets into those cells. A helper then gives
 * overlapping items side-by-side lanes and pixel widths. The abstract base calculator runs this
 * per column in a fixed order: intermediate items, preliminary content, lanes, more-button slots,
 * bounds, and fitting into the first and last cell. It then builds the final view infos, runs the
 * final content layout over them and collects the more buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.XtraScheduler.Internal {
	/// <summary>
	/// Lets the core calculator add items without knowing the concrete collection type that a
	/// subclass creates.
	/// </summary>
	public interface IAppointmentIntermediateViewInfoCoreCollection {
		void Add(Drawing.AppointmentIntermediateViewInfoCore item);
	}
}
namespace DevExpress.XtraScheduler.Drawing.Internal {
	public abstract class HorizontalAppointmentIntermediateLayoutCalculatorCore : AppointmentIntermediateLayoutCalculatorCore {
		protected HorizontalAppointmentIntermediateLayoutCalculatorCore(TimeScale scale, bool appointmentsSnapToCells)
			: base(scale, appointmentsSnapToCells) {
		}
	}
	public abstract class VerticalAppointmentIntermediateLayoutCalculatorCore : AppointmentIntermediateLayoutCalculatorCore {
		protected VerticalAppointmentIntermediateLayoutCalculatorCore(TimeScale scale, bool appointmentsSnapToCells)
			: base(scale, appointmentsSnapToCells) {
		}
	}
}
namespace DevExpress.XtraScheduler.Drawing {
	#region View infos
	public class ViewInfoItem {
		public Rectangle Bounds { get; set; }
	}
	/// <summary>
	/// The final on-screen result for one appointment piece. AppointmentContentLayoutCalculator
	/// reads StatusItems[0], so the status strip has to be added before it runs.
	/// </summary>
	public class AppointmentViewInfo {
		public AppointmentViewInfo(Appointment apt) {
			Appointment = apt;
		}
		public Appointment Appointment { get; }
		public Rectangle Bounds { get; set; }
		public List<ViewInfoItem> StatusItems { get; } = new List<ViewInfoItem>();
		public bool ShowShadow { get; set; }
		public bool HasTopBorder { get; set; }
		public bool HasBottomBorder { get; set; }
		public Rectangle TextBounds { get; set; }
	}
	public class HorizontalAppointmentViewInfo : AppointmentViewInfo {
		public HorizontalAppointmentViewInfo(Appointment apt)
			: base(apt) {
		}
	}
	public class VerticalAppointmentViewInfo : AppointmentViewInfo {
		public VerticalAppointmentViewInfo(Appointment apt)
			: base(apt) {
		}
	}
	public class TimeLineAppointmentViewInfo : HorizontalAppointmentViewInfo {
		public TimeLineAppointmentViewInfo(Appointment apt)
			: base(apt) {
		}
	}
	public class AppointmentViewInfoCollection : List<AppointmentViewInfo> {
	}
	#endregion
	#region Intermediate layout
	/// <summary>
	/// The cell indexes count within one cells info. The offsets are percents of a cell cut from
	/// the first cell's start and from the last cell's end. For an appointment with Start before
	/// End they lie in 0 to 99, and they stay 0 when appointments snap to cells.
	/// </summary>
	public class AppointmentIntermediateViewInfoCore {
		public AppointmentIntermediateViewInfoCore(Appointment apt) {
			Appointment = apt;
		}
		public Appointment Appointment { get; }
		public int FirstCellIndex { get; set; }
		public int LastCellIndex { get; set; }
		public int StartRelativeOffset { get; set; }
		public int EndRelativeOffset { get; set; }
		public bool HasTopBorder { get; set; }
		public bool HasBottomBorder { get; set; }
	}
	/// <summary>
	/// Adds the pixel results. The lane helper sets Width and RelativePosition, and
	/// CalculateIntermediateViewInfoBounds sets Bounds. CalculateViewInfoProperties later copies
	/// these onto ViewInfo.
	/// </summary>
	public class AppointmentIntermediateViewInfo : AppointmentIntermediateViewInfoCore {
		public AppointmentIntermediateViewInfo(AppointmentViewInfo viewInfo)
			: base(viewInfo.Appointment) {
			ViewInfo = viewInfo;
		}
		public AppointmentViewInfo ViewInfo { get; }
		public Rectangle Bounds { get; set; }
		public int RelativePosition { get; set; }
		public int Width { get; set; }
	}
	public class AppointmentIntermediateViewInfoCollection : List<AppointmentIntermediateViewInfo>, IAppointmentIntermediateViewInfoCoreCollection {
		/// <summary>
		/// The cast throws InvalidCastException for a core item of any other type, so a calculator
		/// using this collection must create AppointmentIntermediateViewInfo items.
		/// </summary>
		void IAppointmentIntermediateViewInfoCoreCollection.Add(AppointmentIntermediateViewInfoCore item) {
			Add((AppointmentIntermediateViewInfo)item);
		}
	}
	public abstract class AppointmentIntermediateLayoutCalculatorCore {
		protected AppointmentIntermediateLayoutCalculatorCore(TimeScale scale, bool appointmentsSnapToCells) {
			Scale = scale;
			AppointmentsSnapToCells = appointmentsSnapToCells;
		}
		public TimeScale Scale { get; }
		public bool AppointmentsSnapToCells { get; }
		protected internal abstract AppointmentIntermediateViewInfoCore CreateAppointmentIntermediateViewInfo(Appointment apt);
		protected internal abstract IAppointmentIntermediateViewInfoCoreCollection CreateIntermediateViewInfoCollection();
		/// <summary>
		/// Clips each appointment to the column's whole interval, including rows scrolled out of
		/// view, and converts the visible part to cell indexes and offsets.
		/// </summary>
		public virtual IAppointmentIntermediateViewInfoCoreCollection CalculateIntermediateViewInfos(AppointmentBaseCollection appointments, VisuallyContinuousCellsInfo cellsInfo) {
			IAppointmentIntermediateViewInfoCoreCollection result = CreateIntermediateViewInfoCollection();
			TimeInterval interval = cellsInfo.Interval;
			// Scale.Value must be positive, since every index and offset below divides by it.
			long step = Scale.Value.Ticks;
			foreach (Appointment apt in appointments) {
				// The comparisons are strict, so an appointment that only touches the column's
				// start or end is skipped.
				if (!apt.IntersectsWith(interval))
					continue;
				AppointmentIntermediateViewInfoCore item = CreateAppointmentIntermediateViewInfo(apt);
				// Ticks from the column's start to the visible part of the appointment.
				long start = Math.Max(apt.Start.Ticks, interval.Start.Ticks) - interval.Start.Ticks;
				long end = Math.Min(apt.End.Ticks, interval.End.Ticks) - interval.Start.Ticks;
				item.FirstCellIndex = (int)(start / step);
				// The minus one tick keeps an appointment that ends exactly on a cell boundary out
				// of the next cell. For example, 9:00 to 10:00 with 30-minute cells gives last
				// cell (20 cells minus a tick) / step = 19. Math.Max keeps the last cell at or
				// after the first.
				item.LastCellIndex = Math.Max(item.FirstCellIndex, (int)((end - 1) / step));
				// A border is drawn only on an end that falls inside the column, so a piece cut by
				// the column edge stays open on that side.
				item.HasTopBorder = apt.Start >= interval.Start;
				item.HasBottomBorder = apt.End <= interval.End;
				if (!AppointmentsSnapToCells) {
					// Example: 9:10 to 9:50 in 30-minute cells from midnight gives first cell 18,
					// with a start offset of 10 min * 100 / 30 min = 33. The last cell is 19, with
					// an end offset of (20 * 30 min - 9:50) = 10 min, which is also 33.
					item.StartRelativeOffset = (int)((start - item.FirstCellIndex * step) * 100 / step);
					item.EndRelativeOffset = (int)(((item.LastCellIndex + 1) * step - end) * 100 / step);
				}
				result.Add(item);
			}
			return result;
		}
	}
	public interface IAppointmentLayoutCalculatorHelper {
		void LayoutViewInfos(VisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfoCollection intermediateResult);
	}
	public class VerticalAppointmentLayoutCalculatorHelper : IAppointmentLayoutCalculatorHelper {
		public VerticalAppointmentLayoutCalculatorHelper(AppointmentPainter painter) {
			Painter = painter;
		}
		public AppointmentPainter Painter { get; }
		// Overlaps are found on the cell scale (cell index * 100 + percent), so that appointments
		// snapped to the same cell share it too.
		static int GetTop(AppointmentIntermediateViewInfo item) {
			return item.FirstCellIndex * 100 + item.StartRelativeOffset;
		}
		static int GetBottom(AppointmentIntermediateViewInfo item) {
			// Example: a meeting covering cells 18 to 19 with no offsets has top 1800 and bottom
			// 2000. A stand-up in cell 19 has top 1900, so the two overlap.
			return item.LastCellIndex * 100 + 100 - item.EndRelativeOffset;
		}
		/// <summary>
		/// Sorts the items by top and splits them into groups that overlap in a chain. Within each
		/// group every item takes the lowest lane not used by an earlier overlapping item. All
		/// items in a group then share one width, the content width divided by the group's lane
		/// count.
		/// </summary>
		public virtual void LayoutViewInfos(VisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfoCollection intermediateResult) {
			// OrderBy is stable, so items with equal tops keep their collection order and with it
			// their lane priority.
			List<AppointmentIntermediateViewInfo> items = intermediateResult.OrderBy(GetTop).ToList();
			int[] lanes = new int[items.Count];
			for (int start = 0, end; start < items.Count; start = end) {
				// A group runs on while its items overlap the ones before; each takes the first free lane.
				int bottom = GetBottom(items[start]);
				// A top equal to the running bottom ends the group, so back-to-back appointments
				// each keep the full width.
				for (end = start + 1; end < items.Count && GetTop(items[end]) < bottom; end++) {
					for (int j = start; j < end; j++)
						if (lanes[j] == lanes[end] && GetBottom(items[j]) > GetTop(items[end])) {
							lanes[end]++;
							// After a lane bump the scan restarts at start, because the new lane
							// has to be checked against every earlier item again.
							j = start - 1;
						}
					bottom = Math.Max(bottom, GetBottom(items[end]));
				}
				// The width comes from the first item's cell only, minus the 4-pixel gap. Example:
				// meeting in lane 0 and stand-up in lane 1 gives a max lane of 1, so each gets
				// half the content width.
				int width = cellsInfo.GetContentBounds(items[start].FirstCellIndex).Width / (lanes.Skip(start).Take(end - start).Max() + 1);
				for (int j = start; j < end; j++) {
					items[j].Width = width;
					// RelativePosition is a pixel offset, the lane times the shared width.
					items[j].RelativePosition = lanes[j] * width;
				}
			}
		}
	}
	#endregion
	#region Layout calculator
	/// <summary>
	/// The order matters: CalculateLayout keeps the larger of two results as ints, so NotFitted
	/// outranks Truncated, and Truncated outranks Fitted.
	/// </summary>
	public enum FitIntoCellResult { Fitted, Truncated, NotFitted }
	/// <summary>
	/// Stands for appointments hidden above (GoUp) or below the visible rows. Interval is the
	/// hidden appointment time that picked it, and TopRowTime is where the view scrolls to.
	/// </summary>
	public class MoreButton {
		public bool GoUp { get; set; }
		public Rectangle Bounds { get; set; }
		public TimeInterval Interval { get; set; }
		public TimeSpan TopRowTime { get; set; }
	}
	public class MoreButtonCollection : List<MoreButton> {
	}
	public delegate MoreButton MoreButtonFilterHandler(MoreButton button1, MoreButton button2);
	public class AppointmentContentLayoutCalculator {
		public virtual void CalculateContentLayout(GraphicsCache cache, AppointmentViewInfoCollection viewInfos) {
			foreach (AppointmentViewInfo viewInfo in viewInfos)
				viewInfo.TextBounds = Rectangle.FromLTRB(viewInfo.StatusItems[0].Bounds.Right, viewInfo.Bounds.Top, viewInfo.Bounds.Right, viewInfo.Bounds.Bottom);
		}
	}
	public static class TimeScaleHelper {
		/// <summary>
		/// Maps the part of interval that lies inside baseInterval proportionally onto the height
		/// of bounds. Example: top 100, height 60, base 9:00 to 10:00, and interval 9:30 to 11:00
		/// gives 130 to 160. A zero-length base throws DivideByZeroException.
		/// </summary>
		public static Rectangle ScaleRectangleByVertical(Rectangle bounds, TimeInterval baseInterval, TimeInterval interval) {
			long start = Math.Max(interval.Start.Ticks, baseInterval.Start.Ticks) - baseInterval.Start.Ticks;
			long end = Math.Min(interval.End.Ticks, baseInterval.End.Ticks) - baseInterval.Start.Ticks;
			long duration = baseInterval.Duration.Ticks;
			return Rectangle.FromLTRB(bounds.Left, bounds.Top + (int)(bounds.Height * start / duration), bounds.Right, bounds.Top + (int)(bounds.Height * end / duration));
		}
	}
	public abstract class AppointmentBaseLayoutCalculator {
		protected AppointmentBaseLayoutCalculator(SchedulerViewInfoBase viewInfo, AppointmentContentLayoutCalculator contentCalculator, GraphicsCache cache) {
			ViewInfo = viewInfo;
			ContentCalculator = contentCalculator;
			Cache = cache;
		}
		#region Properties
		public SchedulerViewInfoBase ViewInfo { get; }
		public SchedulerViewBase View { get { return ViewInfo.View; } }
		public AppointmentContentLayoutCalculator ContentCalculator { get; }
		public GraphicsCache Cache { get; }
		protected internal virtual TimeScale Scale { get { return View.TimeScale; } }
		protected internal virtual bool AppointmentsSnapToCells { get { return View.AppointmentsSnapToCells; } }
		/// <summary>
		/// Not cached, so GetActualAppointmentPainter runs on every access.
		/// </summary>
		protected internal virtual AppointmentPainter Painter { get { return GetActualAppointmentPainter(); } }
		protected internal virtual Size MoreButtonSize { get { return new Size(16, 16); } }
		#endregion
		/// <summary>
		/// Columns are handled one by one and their results are appended to viewInfos. The final
		/// content layout and the more-button filter run once, after all columns.
		/// </summary>
		public virtual void CalculateLayout(AppointmentBaseCollection appointments, IEnumerable<VisuallyContinuousCellsInfo> cellsInfos, AppointmentViewInfoCollection viewInfos, MoreButtonCollection moreButtons) {
			MoreButtonCollection buttons = new MoreButtonCollection();
			foreach (VisuallyContinuousCellsInfo cellsInfo in cellsInfos) {
				// The cast requires the subclass's intermediate calculator to return an
				// AppointmentIntermediateViewInfoCollection.
				AppointmentIntermediateViewInfoCollection items = (AppointmentIntermediateViewInfoCollection)CreateIntermediateLayoutCalculator().CalculateIntermediateViewInfos(appointments, cellsInfo);
				PreliminaryContentLayout(items, cellsInfo);
				// Lanes are set before bounds are calculated, because the bounds depend on Width
				// and RelativePosition.
				LayoutViewInfos(cellsInfo, items);
				// The fit methods may fill these per-column slots; slots left null are skipped
				// below.
				MoreButton[] slots = PrepareMoreButtons(cellsInfo);
				foreach (AppointmentIntermediateViewInfo item in items) {
					CalculateIntermediateViewInfoBounds(item, cellsInfo);
					FitIntoCellResult fitResult = FitIntoFirstCell(item, cellsInfo, slots);
					// The last cell is tried only when the first cell did not reject the item.
					// Otherwise the worse of the two results is kept.
					if (fitResult != FitIntoCellResult.NotFitted)
						fitResult = (FitIntoCellResult)Math.Max((int)fitResult, (int)FitIntoLastCell(item, cellsInfo, slots));
					// One intermediate item can yield several view infos.
					viewInfos.AddRange(CreateViewInfoCollection(item, cellsInfo, fitResult));
				}
				foreach (MoreButton button in slots)
					if (button != null)
						buttons.Add(button);
			}
			FinalContentLayoutCore(viewInfos, Cache);
			moreButtons.AddRange(GetFilteredMoreButtons(buttons));
		}
		protected internal abstract AppointmentIntermediateLayoutCalculatorCore CreateIntermediateLayoutCalculator();
		protected internal abstract IAppointmentLayoutCalculatorHelper CreateAppointmentLayoutCalculatorHelper();
		protected internal abstract AppointmentViewInfoCollection CreateViewInfoCollection(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, FitIntoCellResult fitResult);
		protected internal abstract Rectangle ScaleBounds(Rectangle bounds, TimeInterval baseInterval, TimeInterval interval);
		protected internal abstract void FinalContentLayoutCore(AppointmentViewInfoCollection viewInfos, GraphicsCache cache);
		protected internal abstract AppointmentPainter GetActualAppointmentPainter();
		protected internal abstract void PreliminaryContentLayout(AppointmentIntermediateViewInfoCollection intermediateResult, VisuallyContinuousCellsInfo cellsInfo);
		protected internal abstract MoreButton[] PrepareMoreButtons(VisuallyContinuousCellsInfo cellsInfo);
		protected internal abstract void CalculateIntermediateViewInfoBounds(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo);
		protected internal abstract FitIntoCellResult FitIntoFirstCell(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, MoreButton[] moreButtons);
		protected internal abstract FitIntoCellResult FitIntoLastCell(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, MoreButton[] moreButtons);
		/// <summary>
		/// By default every collected button is passed on unfiltered.
		/// </summary>
		protected internal virtual MoreButtonCollection GetFilteredMoreButtons(MoreButtonCollection moreButtons) {
			return moreButtons;
		}
		protected internal virtual void LayoutViewInfos(VisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfoCollection intermediateResult) {
			CreateAppointmentLayoutCalculatorHelper().LayoutViewInfos(cellsInfo, intermediateResult);
		}
		/// <summary>
		/// Copies bounds and borders onto the view info and works out the time those bounds stand
		/// for. It then adds a status strip scaled to the appointment's own time within that span.
		/// </summary>
		protected internal virtual void CalculateViewInfoProperties(AppointmentIntermediateViewInfoCore intermediateResult, VisuallyContinuousCellsInfo cellsInfo) {
			AppointmentIntermediateViewInfo item = (AppointmentIntermediateViewInfo)intermediateResult;
			AppointmentViewInfo viewInfo = item.ViewInfo;
			viewInfo.Bounds = item.Bounds;
			viewInfo.HasTopBorder = item.HasTopBorder;
			viewInfo.HasBottomBorder = item.HasBottomBorder;
			// The time the bounds stand for: the cells less the offsets.
			TimeInterval first = cellsInfo.GetIntervalByIndex(item.FirstCellIndex);
			TimeInterval last = cellsInfo.GetIntervalByIndex(item.LastCellIndex);
			DateTime start = first.Start.AddTicks(first.Duration.Ticks * item.StartRelativeOffset / 100);
			// Example: cells 9:00 to 9:30 and 9:30 to 10:00, with both offsets at 33, give a span
			// from 9:00 plus 9.9 min to 10:00 minus 9.9 min. When snapping, the offsets are 0 and
			// the span is the whole cells.
			DateTime end = last.End.AddTicks(-last.Duration.Ticks * item.EndRelativeOffset / 100);
			Appointment apt = item.Appointment;
			// The strip is Painter.StatusWidth wide, which AppointmentPainter sets to 5 pixels.
			Rectangle strip = Native.RectUtils.GetLeftSideRect(item.Bounds, Painter.StatusWidth);
			viewInfo.StatusItems.Add(new ViewInfoItem() { Bounds = ScaleBounds(strip, new TimeInterval(start, end - start), new TimeInterval(apt.Start, apt.End - apt.Start)) });
		}
		protected internal virtual bool ShouldUpdateMoreButton(MoreButton button, TimeInterval interval) {
			// An empty slot is always filled. Example: an up button holding 7:00 is replaced by
			// 7:30, while a down button holding 19:00 is replaced by 18:30.
			if (button == null)
				return true;
			// The interval nearer the visible area wins.
			return button.GoUp ? interval.Start > button.Interval.Start : interval.Start < button.Interval.Start;
		}
	}
	#endregion
}
