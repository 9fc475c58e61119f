/*
 * Behaves like the horizontal calculator, except that each appointment gets a
 * TimeLineAppointmentViewInfo. The collection factory is inherited unchanged.
 */
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Drawing.Internal;
using DevExpress.Utils;
namespace DevExpress.XtraScheduler.Drawing {
	#region TimeLineAppointmentIntermediateLayoutCalculator
	public class TimeLineAppointmentIntermediateLayoutCalculator : HorizontalAppointmentIntermediateLayoutCalculator {
		public TimeLineAppointmentIntermediateLayoutCalculator(TimeScale scale, bool appointmentsSnapToCells)
			: base(scale, appointmentsSnapToCells) {
		}
		/// <summary>
		/// The wrapping matches the horizontal parent; only the inner view info type differs.
		/// </summary>
		protected internal override AppointmentIntermediateViewInfoCore CreateAppointmentIntermediateViewInfo(Appointment apt) {
			return new AppointmentIntermediateViewInfo(new TimeLineAppointmentViewInfo(apt));
		}
	}
	#endregion
}
