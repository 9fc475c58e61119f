/*
 * Puts three appointments on the day view's start date, runs selection, new, new-recurring and
 * delete commands on the inner control, and then lays the day view out in a 400 by 200 area. It
 * prints each laid-out appointment and each more button. The commands must run before
 * CalculateLayout, because the layout reads the appointment list only when it is called.
 */
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;

namespace Example {
	// Builds a scheduler, runs its four commands and lays out its day view.
	class Program {
		static void Main() {
			SchedulerControl control = new SchedulerControl();
			InnerSchedulerControl inner = control.InnerControl;
			DateTime day = control.DayView.StartDate;
			Appointment lunch = new Appointment(AppointmentType.Normal, day.AddHours(12), day.AddHours(13)) { Subject = "Lunch" };
			inner.Appointments.Add(new Appointment(AppointmentType.Normal, day.AddHours(9), day.AddHours(10)) { Subject = "Meeting" });
			// A Pattern repeats daily. For the one shown day it becomes its index-0 occurrence,
			// 9:30 to 10:00, which overlaps the 9:00 meeting.
			inner.Appointments.Add(new Appointment(AppointmentType.Pattern, day.AddHours(9.5), day.AddHours(10)) { Subject = "Stand-up" });
			inner.Appointments.Add(lunch);
			new DayViewSetSelectionWinCommand(inner, new TimeInterval(day.AddHours(8), TimeSpan.FromMinutes(30)), new Resource("Room 1")).Execute();
			new NewAppointmentWinCommand(inner, control).Execute();
			new NewRecurringAppointmentWinCommand(inner, control).Execute();
			// Lunch is put in the selection before the delete command runs.
			inner.SelectedAppointments.Add(lunch);
			new DeleteAppointmentsWinCommand(inner).Execute();
			// With the default 30-minute scale, 8:30 makes row 17 the top row, and rows before it
			// lie above the area.
			control.DayView.TopRowTime = TimeSpan.FromHours(8.5);
			DayViewInfo viewInfo = new DayViewInfo(control.DayView);
			viewInfo.CalculateLayout(new Rectangle(0, 0, 400, 200), new GraphicsCache(Graphics.FromImage(new Bitmap(1, 1))));
			foreach (AppointmentViewInfo apt in viewInfo.AppointmentViewInfos)
				Console.WriteLine("{0,-9} {1:t}-{2:t} {3,-10} {4}", apt.Appointment.Subject ?? "(new)", apt.Appointment.Start, apt.Appointment.End, apt.Appointment.Type, apt.Bounds.IsEmpty ? "hidden" : apt.Bounds.ToString());
			foreach (MoreButton button in viewInfo.MoreButtons)
				Console.WriteLine("More button {0}: scrolls to {1}", button.GoUp ? "up" : "down", button.TopRowTime);
		}
	}
}
