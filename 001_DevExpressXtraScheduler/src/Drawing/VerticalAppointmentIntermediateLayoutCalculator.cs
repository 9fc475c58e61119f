/*
 * Mirrors the horizontal calculator on the vertical core: the scale and snapping flag go to the
 * base unchanged.
 */
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Drawing.Internal;
namespace DevExpress.XtraScheduler.Drawing {
	public class VerticalAppointmentIntermediateLayoutCalculator : VerticalAppointmentIntermediateLayoutCalculatorCore {
		public VerticalAppointmentIntermediateLayoutCalculator(TimeScale scale, bool appointmentsSnapToCells)
			: base(scale, appointmentsSnapToCells) {
		}
		/// <summary>
		/// Each call builds a new VerticalAppointmentViewInfo inside an intermediate view info.
		/// </summary>
		protected internal override AppointmentIntermediateViewInfoCore CreateAppointmentIntermediateViewInfo(Appointment apt) {
			return new AppointmentIntermediateViewInfo(new VerticalAppointmentViewInfo(apt));
		}
		/// <summary>
		/// This is the same collection type as the horizontal calculator returns.
		/// </summary>
		protected internal override IAppointmentIntermediateViewInfoCoreCollection CreateIntermediateViewInfoCollection() {
			return new AppointmentIntermediateViewInfoCollection();
		}
	}
}
