/*
 * Gives the new-appointment command an icon loaded from this assembly's embedded resources, and
 * leaves all other behavior to NewAppointmentCommand.
 */
#region using

using System.Drawing;
using System.Reflection;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler;
using DevExpress.Utils.Controls;

#endregion

namespace DevExpress.XtraScheduler.Native {
	#region NewAppointmentWinCommand
	public class NewAppointmentWinCommand : NewAppointmentCommand {
		/// <summary>
		/// Because the field is static, the bitmap is created once for the type, and every instance
		/// returns the same Image object.
		/// </summary>
		static readonly Image image = ImageHelper.CreateBitmapFromResources("DevExpress.XtraScheduler.Images.Appointment.ico", Assembly.GetExecutingAssembly());
		public NewAppointmentWinCommand(InnerSchedulerControl control, ISupportNewAppointment supportNewAppointment)
			: base(control, supportNewAppointment) {
		}
		public override Image Image { get { return image; } }
	}
	#endregion
}
