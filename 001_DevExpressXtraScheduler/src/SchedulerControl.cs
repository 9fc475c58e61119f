/*
 * A WinForms control that owns the inner data control and the day view, and that takes new
 * appointments by adding them straight to the list. It asks through a message box how a recurring
 * appointment should be deleted. Repaints of the selection are held back by a counter, and the
 * view classes carry the display defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler {
	#region SchedulerControl
	public class SchedulerControl : Control, ISupportNewAppointment {
		/// <summary>
		/// Counts nested SuspendSelectionPaint calls.
		/// </summary>
		int selectionPaintLockCount;
		public SchedulerControl() {
			InnerControl = new InnerSchedulerControl(this);
			DayView = new DayView(this);
		}
		public InnerSchedulerControl InnerControl { get; }
		public DayView DayView { get; }
		public virtual void SuspendSelectionPaint() {
			selectionPaintLockCount++;
		}
		public virtual void ResumeSelectionPaint() {
			// Repaints only when the count returns to zero. A Resume with no matching Suspend
			// drives the count below zero and skips the repaint.
			if (--selectionPaintLockCount == 0)
				Invalidate();
		}
		public virtual QueryDeleteAppointmentResult ShowRecurrentAppointmentDeleteForm(Appointment apt) {
			string text = String.Format("\"{0}\" is a recurring appointment.\nYes: delete only this occurrence. No: delete the whole series.", apt.Subject);
			switch (MessageBox.Show(this, text, "Delete", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
				case DialogResult.Yes:
					return QueryDeleteAppointmentResult.Occurrence;
				case DialogResult.No:
					return QueryDeleteAppointmentResult.Series;
				// Closing the box without choosing counts as Cancel.
				default:
					return QueryDeleteAppointmentResult.Cancel;
			}
		}
		// There is no edit form in this project: a new appointment is added as it is.
		void ISupportNewAppointment.AddNewAppointment(Appointment apt) {
			// It shows up at the next layout, because layout reads this list.
			InnerControl.Appointments.Add(apt);
		}
	}
	#endregion
	#region Views
	public class SchedulerViewBase {
		public SchedulerViewBase(SchedulerControl control) {
			Control = control;
		}
		public SchedulerControl Control { get; }
		public bool ShowMoreButtons { get; set; } = true;
		public bool AppointmentsSnapToCells { get; set; }
		public TimeScale TimeScale { get; } = new TimeScale();
	}
	public class DayView : SchedulerViewBase {
		public DayView(SchedulerControl control)
			: base(control) {
		}
		public bool ShowMoreButtonsOnEachColumn { get; set; } = true;
		/// <summary>
		/// The whole day by default, which gives 48 rows at the default scale.
		/// </summary>
		public TimeOfDayInterval VisibleTime { get; set; } = new TimeOfDayInterval(TimeSpan.Zero, TimeSpan.FromDays(1));
		public TimeSpan TopRowTime { get; set; }
		/// <summary>
		/// Today at midnight, since DateTime.Today has no time part.
		/// </summary>
		public DateTime StartDate { get; set; } = DateTime.Today;
		public int DayCount { get; set; } = 1;
		public List<TimeRuler> TimeRulers { get; } = new List<TimeRuler> { new TimeRuler() };
	}
	public class TimeOfDayInterval {
		public TimeOfDayInterval(TimeSpan start, TimeSpan end) {
			Start = start;
			End = end;
		}
		public TimeSpan Start { get; }
		public TimeSpan End { get; }
	}
	public class TimeScale {
		/// <summary>
		/// The default cell length is 30 minutes.
		/// </summary>
		public TimeSpan Value { get; set; } = TimeSpan.FromMinutes(30);
	}
	public class TimeRuler {
		public int Width { get; set; } = 60;
	}
	#endregion
}
