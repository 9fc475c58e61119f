/*
 * Gives the new-recurring-appointment command an icon loaded from this assembly's embedded
 * resources, and leaves the rest of its behavior to NewRecurringAppointmentCommand.
 */
#region using

using System.Drawing;
using System.Reflection;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler;
using DevExpress.Utils.Controls;

#endregion

namespace DevExpress.XtraScheduler.Native {
	#region NewRecurringAppointmentWinCommand
	public class NewRecurringAppointmentWinCommand : NewRecurringAppointmentCommand {
		static readonly Image image = ImageHelper.CreateBitmapFromResources("DevExpress.XtraScheduler.Images.RecurringAppointment.ico", Assembly.GetExecutingAssembly());
		public NewRecurringAppointmentWinCommand(InnerSchedulerControl control, ISupportNewAppointment supportNewAppointment)
			: base(control, supportNewAppointment) {
		}
		/// <summary>
		/// Returns the shared static bitmap, so every instance hands out the same Image object,
		/// which is created once when the type is initialized.
		/// </summary>
		public override Image Image { get { return image; } }
	}
	#endregion
}
