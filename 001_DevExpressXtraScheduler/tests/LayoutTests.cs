/*
 * Checks where the day view places appointments, status strips and more buttons, and how
 * intermediate calculators map appointments to cells. With TopRowTime at 08:00 and half-hour rows,
 * an eight-row layout shows 08:00 to 12:00. Positions are asserted in multiples of the row height
 * h.
 */
using System;
using System.Drawing;
using System.Linq;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using Xunit;
using static SchedulerTests.CommandTests;

namespace SchedulerTests {
	public class LayoutTests {
		/// <summary>
		/// A graphics context from a 1x1 bitmap lets the layout measure without a window.
		/// </summary>
		static readonly GraphicsCache Cache = new GraphicsCache(Graphics.FromImage(new Bitmap(1, 1)));
		static SchedulerControl CreateControl() {
			SchedulerControl control = new SchedulerControl();
			control.DayView.StartDate = Day;
			control.DayView.TopRowTime = TimeSpan.FromHours(8);
			return control;
		}
		// The rows are 400 pixels wide, right of the 60-pixel time ruler.
		static DayViewInfo Layout(SchedulerControl control, int visibleRows) {
			DayViewInfo viewInfo = new DayViewInfo(control.DayView);
			viewInfo.CalculateLayout(new Rectangle(0, 0, 460, 5000), Cache);
			// The tall first pass yields MinRowHeight; the second sizes the area to exactly
			// visibleRows rows.
			viewInfo.CalculateLayout(new Rectangle(0, 0, 460, visibleRows * viewInfo.CellsPreliminaryLayoutResult.MinRowHeight), Cache);
			return viewInfo;
		}
		static Rectangle BoundsOf(DayViewInfo viewInfo, Appointment apt) {
			return viewInfo.AppointmentViewInfos.Single(item => item.Appointment == apt).Bounds;
		}
		static string Describe(MoreButton button) {
			return $"{button.GoUp} {button.Interval.Start:HH:mm}-{button.Interval.End:HH:mm} {button.TopRowTime}";
		}
		static AppointmentIntermediateViewInfoCollection Calculate(AppointmentIntermediateLayoutCalculatorCore calculator, params Appointment[] appointments) {
			VisuallyContinuousCellsInfo cellsInfo = Layout(CreateControl(), 8).CellsInfos[0];
			AppointmentBaseCollection collection = new AppointmentBaseCollection();
			collection.AddRange(appointments);
			return Assert.IsType<AppointmentIntermediateViewInfoCollection>(calculator.CalculateIntermediateViewInfos(collection, cellsInfo));
		}
		[Fact]
		public void DayViewLaysOutAppointmentsInTheirCells() {
			SchedulerControl control = CreateControl();
			Appointment first = Add(control, 9, 10);
			Appointment second = Add(control, 9.5, 10.5);
			Appointment truncated = Add(control, 7.5, 8.5);
			Appointment fromDayBefore = Add(control, -2, 9);
			Appointment[] hidden = { Add(control, 6, 7), Add(control, 13, 14), Add(control, -1, 1) };
			DayViewInfo viewInfo = Layout(control, 8);
			int h = viewInfo.CellsPreliminaryLayoutResult.MinRowHeight;
			Rectangle rows = viewInfo.CellsPreliminaryLayoutResult.RowsBounds;
			// The overlapping pair share the width, 198 pixels each; 9:00 lies two rows below
			// 08:00 and 9:30 lies three.
			Assert.Equal(new Rectangle(rows.Left, rows.Top + 2 * h, 198, 2 * h), BoundsOf(viewInfo, first));
			Assert.Equal(new Rectangle(rows.Left + 198, rows.Top + 3 * h, 198, 2 * h), BoundsOf(viewInfo, second));
			AppointmentViewInfo firstViewInfo = viewInfo.AppointmentViewInfos[0];
			Assert.True(firstViewInfo.ShowShadow);
			Assert.Equal(new Rectangle(rows.Left, rows.Top + 2 * h, 5, 2 * h), firstViewInfo.StatusItems.Single().Bounds);
			// An appointment starting above the top row keeps its real position, so 07:30 sits one
			// row above the rows.
			Assert.Equal(rows.Top - h, BoundsOf(viewInfo, truncated).Top);
			Assert.Equal(rows.Top - 17 * h, BoundsOf(viewInfo, fromDayBefore).Top);
			Assert.Equal(rows.Top + 2 * h, BoundsOf(viewInfo, fromDayBefore).Bottom);
			// All three end before 08:00 or start after 12:00, so they get empty bounds.
			Assert.All(hidden, apt => Assert.Equal(Rectangle.Empty, BoundsOf(viewInfo, apt)));
			// The up button leads to 6:00-7:00, the hidden item ending nearest the top, and the
			// down button sets a 10:00 top row so that 10:00-14:00 shows 13:00-14:00.
			Assert.Equal(new[] { "True 06:00-06:30 06:00:00", "False 10:00-14:00 10:00:00" }, viewInfo.MoreButtons.Select(Describe));
		}
		[Fact]
		public void SnappedAppointmentCoversItsCellsAndItsStatusStripItsTime() {
			SchedulerControl control = CreateControl();
			control.DayView.AppointmentsSnapToCells = true;
			Add(control, 9 + 1 / 6.0, 9 + 5 / 6.0);
			DayViewInfo viewInfo = Layout(control, 8);
			int h = viewInfo.CellsPreliminaryLayoutResult.MinRowHeight;
			// Snapping stretches 9:10-9:50 over both cells from 9:00 to 10:00, while the status
			// strip keeps its true 10 to 50 minutes, starting 2h * 10 / 60 below the top.
			Assert.Equal(new Rectangle(60, 2 * h, 396, 2 * h), viewInfo.AppointmentViewInfos[0].Bounds);
			Assert.Equal(Rectangle.FromLTRB(60, 2 * h + 2 * h * 10 / 60, 65, 2 * h + 2 * h * 50 / 60), viewInfo.AppointmentViewInfos[0].StatusItems[0].Bounds);
		}
		[Fact]
		public void MoreButtonsLeadToTheNearestHiddenAppointments() {
			SchedulerControl control = CreateControl();
			control.DayView.DayCount = 2;
			Add(control, 6, 7);
			Add(control, 31, 31.5);
			Add(control, 13, 14);
			Add(control, 36.5, 37);
			DayViewInfo viewInfo = Layout(control, 8);
			Rectangle rows = viewInfo.CellsPreliminaryLayoutResult.RowsBounds;
			// Hidden items above and below in each of the two columns give four buttons; the third
			// sits in the top-right corner of the rows.
			Assert.Equal(4, viewInfo.MoreButtons.Count);
			Assert.Equal(new Rectangle(rows.Right - 18, rows.Top + 2, 16, 16), viewInfo.MoreButtons[2].Bounds);
			control.DayView.ShowMoreButtonsOnEachColumn = false;
			viewInfo = Layout(control, 8);
			// With one pair for the whole view, the nearest hidden items across both days win:
			// 07:00-07:30 ends after 7:00, and 12:30 starts before 13:00, so a 09:00 top row shows
			// 09:00-13:00.
			Assert.Equal(new[] { "True 07:00-07:30 07:00:00", "False 09:00-13:00 09:00:00" }, viewInfo.MoreButtons.Select(Describe));
			// Shared buttons sit 18 pixels left of the rows, at the top and the bottom.
			Assert.Equal(new[] { new Rectangle(rows.Left - 18, rows.Top + 2, 16, 16), new Rectangle(rows.Left - 18, rows.Bottom - 18, 16, 16) }, viewInfo.MoreButtons.Select(button => button.Bounds));
			control.DayView.TimeRulers.Clear();
			Assert.Equal(new Rectangle(2, 2, 16, 16), Layout(control, 8).MoreButtons[0].Bounds);
			control.DayView.ShowMoreButtons = false;
			Assert.Empty(Layout(control, 8).MoreButtons);
		}
		[Fact]
		public void IntermediateCalculatorsWrapEachAppointmentInItsKindOfViewInfo() {
			TimeScale scale = new TimeScale();
			Appointment apt = new Appointment(AppointmentType.Normal, Day.AddHours(9), Day.AddHours(10));
			Assert.IsType<HorizontalAppointmentViewInfo>(Calculate(new HorizontalAppointmentIntermediateLayoutCalculator(scale, false), apt).Single().ViewInfo);
			Assert.IsType<TimeLineAppointmentViewInfo>(Calculate(new TimeLineAppointmentIntermediateLayoutCalculator(scale, false), apt).Single().ViewInfo);
			Assert.IsType<VerticalAppointmentViewInfo>(Calculate(new VerticalAppointmentIntermediateLayoutCalculator(scale, false), apt).Single().ViewInfo);
		}
		[Fact]
		public void IntermediateItemsTakeCellIndexesOffsetsAndBorders() {
			TimeScale scale = new TimeScale();
			Appointment inside = new Appointment(AppointmentType.Normal, Day.AddMinutes(555), Day.AddMinutes(585));
			Appointment fromDayBefore = new Appointment(AppointmentType.Normal, Day.AddHours(-1), Day.AddMinutes(45));
			Appointment outside = new Appointment(AppointmentType.Normal, Day.AddHours(-1), Day);
			Func<AppointmentIntermediateViewInfo, string> describe = item => String.Join(" ", item.FirstCellIndex, item.LastCellIndex, item.StartRelativeOffset, item.EndRelativeOffset, item.HasTopBorder, item.HasBottomBorder);
			// Cells are half hours from midnight, so 9:15-9:45 spans cells 18 and 19 with offsets
			// of 50, halfway into each; the item from the day before starts in cell 0 without a
			// top border, and the one ending at midnight yields no item.
			Assert.Equal(new[] { "18 19 50 50 True True", "0 1 0 50 False True" }, Calculate(new VerticalAppointmentIntermediateLayoutCalculator(scale, false), inside, fromDayBefore, outside).Select(describe));
			// With true as the second argument, both offsets become 0.
			Assert.Equal(new[] { "18 19 0 0 True True", "0 1 0 0 False True" }, Calculate(new VerticalAppointmentIntermediateLayoutCalculator(scale, true), inside, fromDayBefore, outside).Select(describe));
		}
	}
}
