/*
 * Holds the scheduling data. Intervals are a start plus a duration, appointments may be
 * daily-repeating patterns, and the inner control keeps appointments plus the current selection.
 * GetAppointments builds the list that layout uses: plain appointments that overlap the interval,
 * plus occurrences generated from each pattern with deleted indexes left out.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler {
	#region TimeInterval
	public class TimeInterval {
		public TimeInterval(DateTime start, TimeSpan duration) {
			Start = start;
			Duration = duration;
		}
		public DateTime Start { get; }
		public TimeSpan Duration { get; }
		public DateTime End { get { return Start + Duration; } }
	}
	#endregion
	#region Resource
	public class Resource {
		public Resource(string caption) {
			Caption = caption;
		}
		public string Caption { get; }
	}
	#endregion
	#region Appointment
	public enum AppointmentType { Normal, Pattern, Occurrence }
	public class Appointment {
		public Appointment(AppointmentType type, DateTime start, DateTime end) {
			Type = type;
			Start = start;
			End = end;
		}
		public AppointmentType Type { get; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Subject { get; set; }
		public Resource Resource { get; set; }
		// A pattern repeats daily; an occurrence is its day number RecurrenceIndex.
		public Appointment RecurrencePattern { get; private set; }
		public int RecurrenceIndex { get; private set; }
		/// <summary>
		/// GetAppointments skips the occurrences at these indexes, and the delete command records
		/// them here.
		/// </summary>
		public List<int> DeletedOccurrenceIndexes { get; } = new List<int>();
		public bool IntersectsWith(TimeInterval interval) {
			// The comparisons are strict, so 9:00 to 10:00 does not intersect 10:00 to 11:00.
			return Start < interval.End && End > interval.Start;
		}
		protected internal virtual Appointment CreateOccurrence(int index) {
			// The occurrence is a new object each time, shifted by index days, and it copies the
			// subject and resource.
			return new Appointment(AppointmentType.Occurrence, Start.AddDays(index), End.AddDays(index)) { Subject = Subject, Resource = Resource, RecurrencePattern = this, RecurrenceIndex = index };
		}
	}
	public class AppointmentBaseCollection : List<Appointment> {
	}
	#endregion
	#region InnerSchedulerControl
	public class InnerSchedulerControl {
		public InnerSchedulerControl(object owner) {
			Owner = owner;
		}
		public object Owner { get; }
		public AppointmentBaseCollection Appointments { get; } = new AppointmentBaseCollection();
		public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();
		public TimeInterval SelectedInterval { get; set; }
		public Resource SelectedResource { get; set; }
		public AppointmentBaseCollection GetAppointments(TimeInterval interval) {
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			foreach (Appointment apt in Appointments) {
				// Non-pattern appointments are returned as the stored objects, not copies.
				if (apt.Type != AppointmentType.Pattern) {
					if (apt.IntersectsWith(interval))
						result.Add(apt);
					continue;
				}
				// The first occurrence that may still reach into the interval.
				int index = Math.Max(0, (int)Math.Floor((interval.Start - apt.End).TotalDays));
				// The loop stops once an occurrence would start at or after the interval's end.
				// For a one-day interval this yields only index 0 here.
				for (; apt.Start.AddDays(index) < interval.End; index++) {
					Appointment occurrence = apt.CreateOccurrence(index);
					if (occurrence.IntersectsWith(interval) && !apt.DeletedOccurrenceIndexes.Contains(index))
						result.Add(occurrence);
				}
			}
			return result;
		}
	}
	#endregion
	public enum QueryDeleteAppointmentResult { Occurrence, Series, Cancel }
	public interface ISupportNewAppointment {
		void AddNewAppointment(Appointment apt);
	}
}
