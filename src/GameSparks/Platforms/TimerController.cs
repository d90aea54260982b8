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
			var elapsedSinceLastUpdate = now - this.timeOfLastUpdate;
			// This is the same as setting the time to now; elapsed values are in 100-nanosecond
			// ticks.
			this.timeOfLastUpdate += elapsedSinceLastUpdate;
			foreach( var timer in timers ) {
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
