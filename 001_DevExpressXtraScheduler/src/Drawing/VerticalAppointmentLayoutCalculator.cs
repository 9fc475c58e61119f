/*
 * Lays out appointments in a vertical day view. Each appointment's rectangle comes from the
 * content bounds of its first and last cells plus percentage offsets, and is then checked against
 * the visible cells. An appointment lying wholly above or below the visible cells gets empty
 * bounds and instead may produce an up or down more button, kept in a two-slot array where index 0
 * is up and index 1 is down. Visible appointments get their properties and shadow flag, then
 * content layout, then edges without borders are stretched by MinRowHeight. Unless buttons are
 * shown per column, the buttons are reduced to at most one up and one down.
 */
using System;
using System.Drawing;

namespace DevExpress.XtraScheduler.Drawing {
	#region VerticalAppointmentLayoutCalculator (abstract class)
	public abstract class VerticalAppointmentLayoutCalculator : AppointmentBaseLayoutCalculator {
		#region Fields
		/// <summary>
		/// Read once from the preliminary cell layout in the constructor; it is the amount by which
		/// a borderless edge is stretched.
		/// </summary>
		int minRowHeight;
		#endregion
		public VerticalAppointmentLayoutCalculator(DayViewInfo viewInfo, AppointmentContentLayoutCalculator contentCalculator, DevExpress.Utils.Drawing.GraphicsCache cache)
			: base(viewInfo, contentCalculator, cache) {
			this.minRowHeight = viewInfo.DayViewPreliminaryLayoutResult.CellsPreliminaryLayoutResult.MinRowHeight;
		}
		#region Properties
		protected internal virtual int MinRowHeight { get { return minRowHeight; } set { minRowHeight = value; } }
		protected internal abstract bool ShowShadow { get; }
		#endregion
		protected internal override AppointmentIntermediateLayoutCalculatorCore CreateIntermediateLayoutCalculator() {
			return new VerticalAppointmentIntermediateLayoutCalculator(Scale, AppointmentsSnapToCells);
		}
		protected internal override IAppointmentLayoutCalculatorHelper CreateAppointmentLayoutCalculatorHelper() {
			return new VerticalAppointmentLayoutCalculatorHelper(GetActualAppointmentPainter());
		}
		/// <summary>
		/// The result always holds exactly one view info; a NotFitted one keeps Rectangle.Empty so
		/// GetVisibleViewInfos later drops it from content layout and expansion.
		/// </summary>
		protected internal override AppointmentViewInfoCollection CreateViewInfoCollection(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, FitIntoCellResult fitResult) {
			AppointmentViewInfoCollection result = new AppointmentViewInfoCollection();
			AppointmentViewInfo viewInfo = intermediateResult.ViewInfo;
			if (fitResult == FitIntoCellResult.NotFitted)
				viewInfo.Bounds = Rectangle.Empty;
			else
				CalculateViewInfoProperties(intermediateResult, cellsInfo);
			result.Add(viewInfo);
			return result;
		}
		protected internal virtual void ExpandViewInfoTopBound(AppointmentViewInfo viewInfo) {
			// Height grows by MinRowHeight, e.g. 40 + 20 = 60. The status items get the same
			// change so they stay aligned with the appointment's edge.
			viewInfo.Bounds = Native.RectUtils.GetBottomSideRect(viewInfo.Bounds, viewInfo.Bounds.Height + MinRowHeight);
			int count = viewInfo.StatusItems.Count;
			for (int j = 0; j < count; j++) {
				ViewInfoItem item = viewInfo.StatusItems[j];
				item.Bounds = Native.RectUtils.GetBottomSideRect(item.Bounds, item.Bounds.Height + MinRowHeight);
			}
		}
		protected internal virtual void ExpandViewInfoBottomBound(AppointmentViewInfo viewInfo) {
			// Same stretch as the top-edge method but built with the other rectangle helper, so
			// the opposite edge is the one that moves.
			viewInfo.Bounds = Native.RectUtils.GetTopSideRect(viewInfo.Bounds, viewInfo.Bounds.Height + MinRowHeight);
			int count = viewInfo.StatusItems.Count;
			for (int j = 0; j < count; j++) {
				ViewInfoItem item = viewInfo.StatusItems[j];
				item.Bounds = Native.RectUtils.GetTopSideRect(item.Bounds, item.Bounds.Height + MinRowHeight);
			}
		}
		protected internal override void CalculateViewInfoProperties(AppointmentIntermediateViewInfoCore intermediateResult, VisuallyContinuousCellsInfo cellsInfo) {
			// The shadow flag comes from the subclass's ShowShadow property and is set after the
			// base properties, so nothing in the base call overwrites it.
			base.CalculateViewInfoProperties(intermediateResult, cellsInfo);
			((AppointmentIntermediateViewInfo)intermediateResult).ViewInfo.ShowShadow = this.ShowShadow;
		}
		/// <summary>
		/// An appointment edge without a border is stretched by one minimum row height.
		/// Only visible appointments are passed in, so hidden ones keep Rectangle.Empty.
		/// </summary>
		protected internal virtual void ExpandViewInfosBounds(AppointmentViewInfoCollection viewInfos) {
			int count = viewInfos.Count;
			for (int i = 0; i < count; i++) {
				AppointmentViewInfo viewInfo = viewInfos[i];
				if (!viewInfo.HasTopBorder)
					ExpandViewInfoTopBound(viewInfo);
				if (!viewInfo.HasBottomBorder)
					ExpandViewInfoBottomBound(viewInfo);
			}
		}
		protected internal override Rectangle ScaleBounds(Rectangle bounds, TimeInterval baseInterval, TimeInterval interval) {
			// Scaling is done along the vertical axis, matching the time direction of this layout.
			return TimeScaleHelper.ScaleRectangleByVertical(bounds, baseInterval, interval);
		}
		/// <summary>
		/// Content layout and then expansion run only on appointments with non-empty bounds,
		/// so the expansion is not fed back into content layout.
		/// </summary>
		protected internal override void FinalContentLayoutCore(AppointmentViewInfoCollection viewInfos, DevExpress.Utils.Drawing.GraphicsCache cache) {
			AppointmentViewInfoCollection visibleViewInfos = GetVisibleViewInfos(viewInfos);
			ContentCalculator.CalculateContentLayout(cache, visibleViewInfos);
			ExpandViewInfosBounds(visibleViewInfos);
		}
		protected internal override AppointmentPainter GetActualAppointmentPainter() {
			// The cast requires the view's painter to be a DayViewPainter; short appointments are
			// drawn with its ShortAppointmentPainter.
			DayViewPainter painter = (DayViewPainter)ViewInfo.Painter;
			return painter.ShortAppointmentPainter;
		}
		protected internal override MoreButtonCollection GetFilteredMoreButtons(MoreButtonCollection moreButtons) {
			MoreButtonCollection result;
			// With per-column buttons every button is kept. Otherwise buttons are split by
			// direction and each group is reduced to one, so the result has at most two.
			if (((DayView)this.View).ShowMoreButtonsOnEachColumn)
				result = moreButtons;
			else {
				result = new MoreButtonCollection();
				MoreButtonCollection upButtons = new MoreButtonCollection();
				MoreButtonCollection downButtons = new MoreButtonCollection();
				int count = moreButtons.Count;
				for (int i = 0; i < count; i++) {
					MoreButton button = moreButtons[i];
					if (button.GoUp)
						upButtons.Add(button);
					else
						downButtons.Add(button);
				}
				result.AddRange(FilterUpMoreButtons(upButtons));
				result.AddRange(FilterDownMoreButtons(downButtons));
			}
			return result;
		}
		/// <summary>
		/// Keeps the button with the later TopRowTime, e.g. 7:00 against 8:00 keeps 8:00; on a tie
		/// button2 wins.
		/// </summary>
		protected internal virtual MoreButton FilterUpMoreButton(MoreButton button1, MoreButton button2) {
			if (button1.TopRowTime > button2.TopRowTime)
				return button1;
			else
				return button2;
		}
		/// <summary>
		/// Keeps the button with the earlier TopRowTime; on a tie button2 wins.
		/// </summary>
		protected internal virtual MoreButton FilterDownMoreButton(MoreButton button1, MoreButton button2) {
			if (button1.TopRowTime < button2.TopRowTime)
				return button1;
			else
				return button2;
		}
		/// <summary>
		/// Folds the collection left to right with the handler. An empty input gives an empty
		/// result, and a single button is returned unchanged.
		/// </summary>
		protected internal virtual MoreButtonCollection FilterMoreButtonsCore(MoreButtonCollection moreButtons, MoreButtonFilterHandler moreButtonFilterHandler) {
			MoreButtonCollection result = new MoreButtonCollection();
			int count = moreButtons.Count;
			if (count != 0) {
				MoreButton button = moreButtons[0];
				for (int i = 1; i < count; i++)
					button = moreButtonFilterHandler(button, moreButtons[i]);
				result.Add(button);
			}
			return result;
		}
		protected internal virtual MoreButtonCollection FilterUpMoreButtons(MoreButtonCollection moreButtons) {
			return FilterMoreButtonsCore(moreButtons, new MoreButtonFilterHandler(FilterUpMoreButton));
		}
		protected internal virtual MoreButtonCollection FilterDownMoreButtons(MoreButtonCollection moreButtons) {
			return FilterMoreButtonsCore(moreButtons, new MoreButtonFilterHandler(FilterDownMoreButton));
		}
		protected internal virtual AppointmentViewInfoCollection GetVisibleViewInfos(AppointmentViewInfoCollection viewInfos) {
			int count = viewInfos.Count;
			AppointmentViewInfoCollection result = new AppointmentViewInfoCollection();
			for (int i = 0; i < count; i++) {
				AppointmentViewInfo viewInfo = viewInfos[i];
				// Only NotFitted appointments were given Rectangle.Empty, so this keeps the fitted
				// and truncated ones.
				if (viewInfo.Bounds != Rectangle.Empty)
					result.Add(viewInfo);
			}
			return result;
		}
		/// <summary>
		/// Intentionally empty: vertical layout does no content layout before positioning; it runs
		/// in FinalContentLayoutCore.
		/// </summary>
		protected internal override void PreliminaryContentLayout(AppointmentIntermediateViewInfoCollection intermediateResult, VisuallyContinuousCellsInfo cellsInfo) {
		}
		protected internal override void LayoutViewInfos(VisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfoCollection intermediateResult) {
			// A new helper is built on each call from the Painter property, not from
			// GetActualAppointmentPainter as in CreateAppointmentLayoutCalculatorHelper.
			VerticalAppointmentLayoutCalculatorHelper calculator = new VerticalAppointmentLayoutCalculatorHelper(Painter);
			calculator.LayoutViewInfos(cellsInfo, intermediateResult);
		}
		protected internal override MoreButton[] PrepareMoreButtons(VisuallyContinuousCellsInfo cellsInfo) {
			// Both slots start null; AddUpMoreButton fills slot 0 and AddDownMoreButton slot 1.
			return new MoreButton[2];
		}
		protected internal override void CalculateIntermediateViewInfoBounds(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo) {
			Rectangle firstCellBounds = cellsInfo.GetContentBounds(intermediateResult.FirstCellIndex);
			Rectangle lastCellBounds = cellsInfo.GetContentBounds(intermediateResult.LastCellIndex);
			int left = firstCellBounds.Left + intermediateResult.RelativePosition;
			// Offsets are percentages of the cell height, multiplied before the integer division
			// truncates. With first cell top 200, height 40 and StartRelativeOffset 25, top is 200
			// + 1000 / 100 = 210.
			int top = firstCellBounds.Top + firstCellBounds.Height * intermediateResult.StartRelativeOffset / 100;
			// With last cell bottom 320, height 40 and EndRelativeOffset 50, bottom is 320 - 20 =
			// 300. Left is shifted by RelativePosition and the width is taken as given.
			int bottom = lastCellBounds.Bottom - lastCellBounds.Height * intermediateResult.EndRelativeOffset / 100;
			intermediateResult.Bounds = Rectangle.FromLTRB(left, top, left + intermediateResult.Width, bottom);
		}
		protected internal override FitIntoCellResult FitIntoFirstCell(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, MoreButton[] moreButtons) {
			// The cast requires vertical cells info, and VisibleCells must hold at least one cell.
			VerticalVisuallyContinuousCellsInfo verticalInfo = (VerticalVisuallyContinuousCellsInfo)cellsInfo;
			int firstCellTopBound = verticalInfo.VisibleCells[0].Bounds.Top;
			Rectangle bounds = intermediateResult.Bounds;
			// An appointment ending exactly at the first visible cell's top counts as wholly
			// above, so it gets an up button and empty bounds.
			if (bounds.Bottom <= firstCellTopBound) {
				AddUpMoreButton(verticalInfo, intermediateResult, moreButtons);
				intermediateResult.Bounds = Rectangle.Empty;
				return FitIntoCellResult.NotFitted;
			}
			// An appointment that starts above but ends inside the visible cells is kept and
			// reported as Truncated.
			if (bounds.Top < firstCellTopBound)
				return FitIntoCellResult.Truncated;
			else
				return FitIntoCellResult.Fitted;
		}
		protected internal override FitIntoCellResult FitIntoLastCell(AppointmentIntermediateViewInfo intermediateResult, VisuallyContinuousCellsInfo cellsInfo, MoreButton[] moreButtons) {
			VerticalVisuallyContinuousCellsInfo verticalInfo = (VerticalVisuallyContinuousCellsInfo)cellsInfo;
			SchedulerViewCellBaseCollection cells = verticalInfo.VisibleCells;
			int lastCellBottomBound = cells[cells.Count - 1].Bounds.Bottom;
			Rectangle bounds = intermediateResult.Bounds;
			// Mirror of FitIntoFirstCell: starting at or below the last visible cell's bottom
			// makes it NotFitted with a down button, and ending below that bottom makes it
			// Truncated.
			if (bounds.Top >= lastCellBottomBound) {
				AddDownMoreButton(verticalInfo, intermediateResult, moreButtons);
				intermediateResult.Bounds = Rectangle.Empty;
				return FitIntoCellResult.NotFitted;
			}
			if (bounds.Bottom > lastCellBottomBound)
				return FitIntoCellResult.Truncated;
			else
				return FitIntoCellResult.Fitted;
		}
		protected internal virtual Rectangle CalculateMoreButtonAvailableBounds(VisuallyContinuousCellsInfo cellsInfo) {
			Rectangle bounds;
			DayViewInfo dayViewInfo = (DayViewInfo)ViewInfo;
			// Per-column buttons go in the column spanned by the visible cells; otherwise they go
			// in a strip beside the time ruler.
			if (dayViewInfo.View.ShowMoreButtonsOnEachColumn)
				bounds = CalculateMoreButtonBoundsAtColumn(cellsInfo);
			else
				bounds = CalculateMoreButtonBoundsAtTimeRuler();
			return bounds;
		}
		protected internal virtual Rectangle CalculateMoreButtonBoundsAtColumn(VisuallyContinuousCellsInfo cellsInfo) {
			SchedulerViewCellBaseCollection cells = cellsInfo.VisibleCells;
			Rectangle firstCellBounds = cells[0].Bounds;
			Rectangle lastCellBounds = cells[cells.Count - 1].Bounds;
			// Spans the width of the first visible cell and the height from its top to the last
			// visible cell's bottom.
			return Rectangle.FromLTRB(firstCellBounds.Left, firstCellBounds.Top, firstCellBounds.Right, lastCellBounds.Bottom);
		}
		protected internal virtual Rectangle CalculateMoreButtonBoundsAtTimeRuler() {
			Rectangle result;
			DayViewInfo dayViewInfo = (DayViewInfo)ViewInfo;
			// The strip is the button width plus 4 pixels of padding.
			int rulerWidth = 4 + MoreButtonSize.Width;
			Rectangle rowsBounds = dayViewInfo.CellsPreliminaryLayoutResult.RowsBounds;
			// Without time rulers the strip is taken from the left side of the rows bounds.
			// Otherwise it sits just left of the rows bounds with the same top and height.
			if (dayViewInfo.TimeRulers.Count == 0)
				result = Native.RectUtils.GetLeftSideRect(rowsBounds, rulerWidth);
			else
				result = new Rectangle(rowsBounds.Left - rulerWidth, rowsBounds.Top, rulerWidth, rowsBounds.Height);
			return result;
		}
		protected internal virtual Rectangle CalculateUpMoreButtonBounds(VisuallyContinuousCellsInfo cellsInfo) {
			Rectangle availableBounds = CalculateMoreButtonAvailableBounds(cellsInfo);
			// Inset 2 pixels from the right and top of the available area; with right 500 and
			// button width 16 the left edge is 482.
			return new Rectangle(availableBounds.Right - MoreButtonSize.Width - 2, availableBounds.Top + 2, MoreButtonSize.Width, MoreButtonSize.Height);
		}
		protected internal virtual Rectangle CalculateDownMoreButtonBounds(VisuallyContinuousCellsInfo cellsInfo) {
			Rectangle availableBounds = CalculateMoreButtonAvailableBounds(cellsInfo);
			// Inset 2 pixels from the right and bottom, so the down button sits in the lower
			// corner of the same area.
			return new Rectangle(availableBounds.Right - MoreButtonSize.Width - 2, availableBounds.Bottom - MoreButtonSize.Height - 2, MoreButtonSize.Width, MoreButtonSize.Height);
		}
		protected internal virtual void AddUpMoreButton(VerticalVisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfo intermediateResult, MoreButton[] moreButtons) {
			// With more buttons turned off the array is left untouched and the appointment stays
			// hidden with no button.
			if (!View.ShowMoreButtons)
				return;
			TimeInterval interval = cellsInfo.GetIntervalByIndex(intermediateResult.FirstCellIndex);
			MoreButton button = moreButtons[0];
			// The slot is replaced only when ShouldUpdateMoreButton accepts the existing button
			// against this first cell's interval.
			if (ShouldUpdateMoreButton(button, interval))
				moreButtons[0] = CreateUpMoreButton(cellsInfo, interval);
		}
		protected internal virtual void AddDownMoreButton(VerticalVisuallyContinuousCellsInfo cellsInfo, AppointmentIntermediateViewInfo intermediateResult, MoreButton[] moreButtons) {
			if (!View.ShowMoreButtons)
				return;
			TimeInterval interval = cellsInfo.GetIntervalByIndex(intermediateResult.LastCellIndex);
			// The down button's interval ends where the last cell's interval ends and spans the
			// visible interval's duration. With a last cell ending at 18:00 and a 9-hour duration,
			// it runs from 9:00 to 18:00.
			TimeSpan delta = cellsInfo.VisibleInterval.Duration;
			TimeInterval buttonInterval = new TimeInterval(interval.End - delta, delta);
			MoreButton button = moreButtons[1];
			if (ShouldUpdateMoreButton(button, buttonInterval))
				moreButtons[1] = CreateDownMoreButton(cellsInfo, buttonInterval);
		}
		protected internal virtual MoreButton CreateUpMoreButton(VerticalVisuallyContinuousCellsInfo cellsInfo, TimeInterval buttonInterval) {
			return new MoreButton() {
				GoUp = true,
				Bounds = CalculateUpMoreButtonBounds(cellsInfo),
				Interval = buttonInterval,
				TopRowTime = CalculateMoreButtonTopRowTime(cellsInfo.Interval.Start, buttonInterval)
			};
		}
		protected internal virtual MoreButton CreateDownMoreButton(VerticalVisuallyContinuousCellsInfo cellsInfo, TimeInterval buttonInterval) {
			return new MoreButton() {
				GoUp = false,
				Bounds = CalculateDownMoreButtonBounds(cellsInfo),
				Interval = buttonInterval,
				TopRowTime = CalculateMoreButtonTopRowTime(cellsInfo.Interval.Start, buttonInterval)
			};
		}
		/// <summary>
		/// TopRowTime is the button start's offset from the cells' start, shifted by the view's
		/// VisibleTime start. With the button at 10:00, cells starting at 08:00 and VisibleTime
		/// starting at 08:00, it is 2h + 8h = 10:00.
		/// </summary>
		protected internal virtual TimeSpan CalculateMoreButtonTopRowTime(DateTime cellsStart, TimeInterval buttonInterval) {
			return buttonInterval.Start - cellsStart + ((DayView)View).VisibleTime.Start;
		}
	}
	#endregion
}
