using System;
using System.Collections.Generic;

namespace GameSparks.Platforms
{
	public class TimerController
	{
		private long timeOfLastUpdate;
		private List<IControlledTimer> timers = new List<IControlledTimer>();

		public TimerController ()
		{
		}

		public void Initialize() {
			// This must run before the first Update; otherwise the first elapsed value counts from
			// DateTime tick zero.
			this.timeOfLastUpdate = DateTime.UtcNow.Ticks;
		}

		public void Update() {
			var now = DateTime.UtcNow.Ticks;
			// Elapsed values are whole milliseconds, the unit of the timers' intervals; the rest of
			// a millisecond is left for the next update.
			var elapsedSinceLastUpdate = (now - this.timeOfLastUpdate) / TimeSpan.TicksPerMillisecond;
			this.timeOfLastUpdate += elapsedSinceLastUpdate * TimeSpan.TicksPerMillisecond;
			// A copy, since a timer's callback may stop it and so take it off the list.
			foreach( var timer in timers.ToArray() ) {
				timer.Update(elapsedSinceLastUpdate);
			}
		}

		public void AddTimer( IControlledTimer timer ) {
			timers.Add (timer);
		}

		public void RemoveTimer( IControlledTimer timer ) {
			timers.Remove (timer);
		}
	}
}
