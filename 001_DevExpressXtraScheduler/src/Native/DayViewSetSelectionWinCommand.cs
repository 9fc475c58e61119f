/*
 * Applies a selection interval and resource for the day view while selection painting on the
 * owning SchedulerControl is suspended, and brings an interval into view by running a day-view
 * move-to-time command.
 */
#region using

using System.Windows.Forms;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler;

#endregion

namespace DevExpress.XtraScheduler.Native {
	#region DayViewSetSelectionWinCommand
	public class DayViewSetSelectionWinCommand : SetSelectionCommand {
		public DayViewSetSelectionWinCommand(InnerSchedulerControl control, TimeInterval interval, Resource resource)
			: base(control, interval, resource) {
		}
		protected internal override void ExecuteCore() {
			SchedulerControl control = (SchedulerControl)InnerControl.Owner;
			control.SuspendSelectionPaint();
			try {
				PerformSetSelection(Interval, Resource);
			} finally {
				control.ResumeSelectionPaint();
			}
		}	  
		protected internal override void EnsureIntervalVisible(TimeInterval interval) {
			DayViewMoveToTimeCommand command = new DayViewMoveToTimeCommand(InnerControl, interval);
			command.Execute();
		}
	}
	#endregion
}
