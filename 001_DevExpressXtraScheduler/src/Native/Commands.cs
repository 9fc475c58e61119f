/*
 * Commands run on the inner control: Execute calls ExecuteCore. The selection command sets the
 * selected interval and resource and then hands scrolling to a subclass. The move-to-time command
 * sets the day view's top row, and the delete command removes appointments, asking a subclass
 * about each occurrence. The new-appointment commands build an appointment from the current
 * selection and pass it to ISupportNewAppointment. RectUtils cuts side strips off rectangles.
 */
using System.Drawing;

namespace DevExpress.XtraScheduler.Native {
	#region SchedulerCommand
	public abstract class SchedulerCommand {
		protected SchedulerCommand(InnerSchedulerControl control) {
			InnerControl = control;
		}
		public InnerSchedulerControl InnerControl { get; }
		public virtual Image Image { get { return null; } }
		/// <summary>
		/// Execute is the public entry; a subclass can override it to wrap ExecuteCore.
		/// </summary>
		public virtual void Execute() {
			ExecuteCore();
		}
		protected internal abstract void ExecuteCore();
	}
	#endregion
	#region SetSelectionCommand
	public abstract class SetSelectionCommand : SchedulerCommand {
		protected SetSelectionCommand(InnerSchedulerControl control, TimeInterval interval, Resource resource)
			: base(control) {
			Interval = interval;
			Resource = resource;
		}
		public TimeInterval Interval { get; }
		public Resource Resource { get; }
		protected internal override void ExecuteCore() {
			PerformSetSelection(Interval, Resource);
		}
		protected internal virtual void PerformSetSelection(TimeInterval interval, Resource resource) {
			// The selection is stored before EnsureIntervalVisible runs, so the subclass sees it
			// already set.
			InnerControl.SelectedInterval = interval;
			InnerControl.SelectedResource = resource;
			EnsureIntervalVisible(interval);
		}
		protected internal abstract void EnsureIntervalVisible(TimeInterval interval);
	}
	#endregion
	#region DayViewMoveToTimeCommand
	public class DayViewMoveToTimeCommand : SchedulerCommand {
		public DayViewMoveToTimeCommand(InnerSchedulerControl control, TimeInterval interval)
			: base(control) {
			Interval = interval;
		}
		public TimeInterval Interval { get; }
		/// <summary>
		/// Owner must be a SchedulerControl or the cast throws. Only the time of day of
		/// Interval.Start is used.
		/// </summary>
		protected internal override void ExecuteCore() {
			((SchedulerControl)InnerControl.Owner).DayView.TopRowTime = Interval.Start.TimeOfDay;
		}
	}
	#endregion
	#region DeleteAppointmentsCommand
	public abstract class DeleteAppointmentsCommand : SchedulerCommand {
		protected DeleteAppointmentsCommand(InnerSchedulerControl control, AppointmentBaseCollection appointments)
			: base(control) {
			Appointments = appointments;
		}
		public AppointmentBaseCollection Appointments { get; }
		protected internal override void ExecuteCore() {
			// A copy, as the list may be the selection that shrinks below.
			foreach (Appointment apt in Appointments.ToArray()) {
				if (apt.Type == AppointmentType.Occurrence) {
					// Only occurrences are queried; plain appointments and patterns are removed
					// directly.
					QueryDeleteAppointmentResult result = QueryDeleteAppointment(apt);
					if (result == QueryDeleteAppointmentResult.Cancel)
						continue;
					if (result == QueryDeleteAppointmentResult.Occurrence)
						apt.RecurrencePattern.DeletedOccurrenceIndexes.Add(apt.RecurrenceIndex);
					else
						InnerControl.Appointments.Remove(apt.RecurrencePattern);
				} else
					InnerControl.Appointments.Remove(apt);
				// A cancelled occurrence skips this step and so stays selected.
				InnerControl.SelectedAppointments.Remove(apt);
			}
		}
		protected internal abstract QueryDeleteAppointmentResult QueryDeleteAppointment(Appointment apt);
	}
	#endregion
	#region NewAppointmentCommand
	public class NewAppointmentCommand : SchedulerCommand {
		public NewAppointmentCommand(InnerSchedulerControl control, ISupportNewAppointment supportNewAppointment)
			: base(control) {
			SupportNewAppointment = supportNewAppointment;
		}
		public ISupportNewAppointment SupportNewAppointment { get; }
		protected internal virtual AppointmentType AppointmentType { get { return AppointmentType.Normal; } }
		protected internal override void ExecuteCore() {
			// SelectedInterval must be set first, for example by a selection command, or the next
			// line throws NullReferenceException.
			TimeInterval interval = InnerControl.SelectedInterval;
			// The resource comes from the selection and Subject is left null.
			SupportNewAppointment.AddNewAppointment(new Appointment(AppointmentType, interval.Start, interval.End) { Resource = InnerControl.SelectedResource });
		}
	}
	public class NewRecurringAppointmentCommand : NewAppointmentCommand {
		public NewRecurringAppointmentCommand(InnerSchedulerControl control, ISupportNewAppointment supportNewAppointment)
			: base(control, supportNewAppointment) {
		}
		/// <summary>
		/// A Pattern repeats daily once GetAppointments expands it.
		/// </summary>
		protected internal override AppointmentType AppointmentType { get { return AppointmentType.Pattern; } }
	}
	#endregion
	#region RectUtils
	/// <summary>
	/// The strips are not clamped, so a size larger than bounds reaches past its edge.
	/// </summary>
	public static class RectUtils {
		public static Rectangle GetTopSideRect(Rectangle bounds, int height) {
			return new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
		}
		public static Rectangle GetBottomSideRect(Rectangle bounds, int height) {
			return new Rectangle(bounds.Left, bounds.Bottom - height, bounds.Width, height);
		}
		public static Rectangle GetLeftSideRect(Rectangle bounds, int width) {
			return new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
		}
	}
	#endregion
}
