/*
 * Deletes scheduler appointments, by default the control's current selection, for the Windows
 * scheduler control. It shows a delete icon read from embedded resources, and when the base
 * command asks about an appointment, the owning control's delete form for recurring appointments
 * answers.
 */
using System.Drawing;
namespace DevExpress.XtraScheduler.Native {
	using DevExpress.Utils.Controls;
	using System.Reflection;
	using DevExpress.XtraScheduler.Implementations;

	#region DeleteAppointmentsWinCommand
	public class DeleteAppointmentsWinCommand : DeleteAppointmentsCommand {
		public DeleteAppointmentsWinCommand(InnerSchedulerControl control) 
			: this(control, control.SelectedAppointments) {
		}
		public DeleteAppointmentsWinCommand(InnerSchedulerControl control, AppointmentBaseCollection appointments)
			: base(control, appointments) {
		}
		#region Properties
		public override Image Image { get { return image; } }
		#endregion
		/// <summary>
		/// Static, so the bitmap is loaded once and shared by every instance.
		/// </summary>
		static readonly Image image = ImageHelper.CreateBitmapFromResources("DevExpress.XtraScheduler.Images.delete.png", Assembly.GetExecutingAssembly());

		protected internal override QueryDeleteAppointmentResult QueryDeleteAppointment(Appointment apt) {
			// The cast throws InvalidCastException if the owner is not a SchedulerControl.
			SchedulerControl control = (SchedulerControl)InnerControl.Owner;
			return control.ShowRecurrentAppointmentDeleteForm(apt);
		}
	}
	#endregion
}
