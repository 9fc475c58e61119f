/*
 * Runs scheduler commands in xUnit tests and checks the appointments, selection and repaints they
 * leave. Each test builds a scheduler control and places appointments with Add at hour offsets
 * from the fixed Day. It then runs a command through Execute and asserts on the inner control's
 * state. ClickWhenShown answers a modal prompt from a polling timer, so it has to be started
 * before the command that shows the prompt.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SchedulerTests {
	public class CommandTests {
		/// <summary>
		/// Midnight anchor for every test time; hour offsets below zero or past 24 fall on the
		/// previous or next day, so -2 means 22:00 the day before.
		/// </summary>
		internal static readonly DateTime Day = new DateTime(2026, 1, 5);
		internal static Appointment Add(SchedulerControl control, double startHour, double endHour, AppointmentType type = AppointmentType.Normal) {
			Appointment apt = new Appointment(type, Day.AddHours(startHour), Day.AddHours(endHour));
			control.InnerControl.Appointments.Add(apt);
			return apt;
		}
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread's message loop, which a modal dialog keeps
		/// running, so the tick can find and press the button while the prompt is open; ampersands
		/// are removed because they only mark mnemonic keys in button text.
		/// </summary>
		static void ClickWhenShown(string buttonText) {
			Timer timer = new Timer() { Interval = 50 };
			timer.Tick += (sender, e) => {
				foreach (Form form in Application.OpenForms)
					foreach (Control button in form.Controls)
						if (button is Button && button.Text.Replace("&", "") == buttonText) {
							// Disposed on the first match so a later tick does not press another
							// button.
							timer.Dispose();
							((Button)button).PerformClick();
							return;
						}
			};
			timer.Start();
		}
		[Fact]
		public void SetSelectionSuspendsSelectionPaintAndScrolls() {
			using (Form form = new Form()) {
				SchedulerControl control = new SchedulerControl();
				form.Controls.Add(control);
				form.Show();
				int invalidated = 0;
				// Subscribed after Show, so only invalidations caused by the commands are counted,
				// not those from the first display.
				control.Invalidated += (sender, e) => invalidated++;
				TimeInterval interval = new TimeInterval(Day.AddHours(14), TimeSpan.FromHours(1));
				Resource resource = new Resource("Room");
				new DayViewSetSelectionWinCommand(control.InnerControl, interval, resource).Execute();
				Assert.Same(interval, control.InnerControl.SelectedInterval);
				Assert.Same(resource, control.InnerControl.SelectedResource);
				Assert.Equal(TimeSpan.FromHours(14), control.DayView.TopRowTime);
				Assert.Equal(1, invalidated);
				// Nested: only the outermost resume repaints.
				control.SuspendSelectionPaint();
				new DayViewSetSelectionWinCommand(control.InnerControl, interval, resource).Execute();
				Assert.Equal(1, invalidated);
				control.ResumeSelectionPaint();
				Assert.Equal(2, invalidated);
			}
		}
		[Fact]
		public void DeleteRemovesSelectedAppointments() {
			SchedulerControl control = new SchedulerControl();
			Appointment deleted = Add(control, 9, 10);
			Appointment kept = Add(control, 11, 12);
			control.InnerControl.SelectedAppointments.Add(deleted);
			new DeleteAppointmentsWinCommand(control.InnerControl).Execute();
			Assert.Equal(new[] { kept }, control.InnerControl.Appointments);
			Assert.Empty(control.InnerControl.SelectedAppointments);
		}
		/// <summary>
		/// Yes removes only occurrence 1 and leaves 0 and 2 in the three-day window, No removes the
		/// whole series, and Cancel keeps all three occurrences and the selection.
		/// </summary>
		[Theory]
		[InlineData("Yes", "0,2")]
		[InlineData("No", "")]
		[InlineData("Cancel", "0,1,2")]
		public void DeleteOccurrenceDoesWhatTheUserAnswers(string answer, string occurrencesLeft) {
			SchedulerControl control = new SchedulerControl();
			Add(control, 9, 10, AppointmentType.Pattern);
			TimeInterval days = new TimeInterval(Day, TimeSpan.FromDays(3));
			Appointment occurrence = control.InnerControl.GetAppointments(days)[1];
			control.InnerControl.SelectedAppointments.Add(occurrence);
			ClickWhenShown(answer);
			new DeleteAppointmentsWinCommand(control.InnerControl, new AppointmentBaseCollection() { occurrence }).Execute();
			Assert.Equal(occurrencesLeft, String.Join(",", control.InnerControl.GetAppointments(days).Select(apt => apt.RecurrenceIndex)));
			Assert.Equal(answer == "Cancel", control.InnerControl.SelectedAppointments.Contains(occurrence));
		}
		[Fact]
		public void SeriesExpandIntoDailyOccurrencesLessDeletedOnes() {
			SchedulerControl control = new SchedulerControl();
			// Series from 22:00 to 01:00 with occurrence 2 deleted; in the window starting at the
			// next midnight, occurrence 1 (22:00 on Day) overlaps its start and occurrence 3
			// starts two days on, while the 20:00-24:00 appointment ends exactly at the window's
			// start and is left out.
			Add(control, -2, 1, AppointmentType.Pattern).DeletedOccurrenceIndexes.Add(2);
			Add(control, 20, 24);
			AppointmentBaseCollection result = control.InnerControl.GetAppointments(new TimeInterval(Day.AddDays(1), TimeSpan.FromDays(2)));
			Assert.Equal(new[] { "0:22 1", "2:22 3" }, result.Select(apt => $"{(apt.Start - Day).Days}:{apt.Start.Hour} {apt.RecurrenceIndex}"));
		}
		[Fact]
		public void NewAppointmentsAppearOverTheSelection() {
			SchedulerControl control = new SchedulerControl();
			InnerSchedulerControl inner = control.InnerControl;
			inner.SelectedInterval = new TimeInterval(Day.AddHours(9), TimeSpan.FromHours(1));
			inner.SelectedResource = new Resource("Room");
			NewAppointmentWinCommand command = new NewAppointmentWinCommand(inner, control);
			NewRecurringAppointmentWinCommand recurringCommand = new NewRecurringAppointmentWinCommand(inner, control);
			command.Execute();
			recurringCommand.Execute();
			// The plain command adds one 9:00-10:00 appointment in the selected room, and the
			// recurring one adds a series repeating the next day, giving two items on day 0 and
			// one on day 1.
			Assert.Equal(new[] { "0:9-10 Room", "0:9-10 Room", "1:9-10 Room" }, inner.GetAppointments(new TimeInterval(Day, TimeSpan.FromDays(2))).Select(apt => $"{(apt.Start - Day).Days}:{apt.Start.Hour}-{apt.End.Hour} {apt.Resource.Caption}"));
			Assert.NotNull(command.Image);
			// A fresh command returns the very same Image instance, so the image is shared across
			// commands rather than built for each one.
			Assert.Same(command.Image, new NewAppointmentWinCommand(inner, control).Image);
			Assert.NotNull(recurringCommand.Image);
			Assert.Same(recurringCommand.Image, new NewRecurringAppointmentWinCommand(inner, control).Image);
		}
	}
}
