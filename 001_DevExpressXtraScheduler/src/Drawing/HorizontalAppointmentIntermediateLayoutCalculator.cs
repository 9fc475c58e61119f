/*
 * Creates the objects the horizontal layout calculator works with. The constructor passes the time
 * scale and cell-snapping flag straight to the core horizontal calculator, and the two overrides
 * provide its per-appointment view info and the collection type.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraScheduler.Drawing.Internal;
namespace DevExpress.XtraScheduler.Drawing {
	#region HorizontalAppointmentIntermediateLayoutCalculator
	public class HorizontalAppointmentIntermediateLayoutCalculator : HorizontalAppointmentIntermediateLayoutCalculatorCore {
		public HorizontalAppointmentIntermediateLayoutCalculator(TimeScale scale, bool appointmentsSnapToCells)
			: base(scale, appointmentsSnapToCells) {
		}
		/// <summary>
		/// Each call wraps the appointment in a new HorizontalAppointmentViewInfo, then in an
		/// intermediate view info. The timeline calculator overrides only this step.
		/// </summary>
		protected internal override AppointmentIntermediateViewInfoCore CreateAppointmentIntermediateViewInfo(Appointment apt) {
			return new AppointmentIntermediateViewInfo(new HorizontalAppointmentViewInfo(apt));
		}
		/// <summary>
		/// Each call returns a new collection, of the same type the vertical calculator uses.
		/// </summary>
		protected internal override IAppointmentIntermediateViewInfoCoreCollection CreateIntermediateViewInfoCollection() {
			return new AppointmentIntermediateViewInfoCollection();
		}
	}
	#endregion
}
