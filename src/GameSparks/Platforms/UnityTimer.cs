using System;
using UnityEngine;

namespace GameSparks.Platforms
{
	/// <summary>
	/// Implements a timer that is driven by a TimerController.
	/// </summary>
	public class UnityTimer : IControlledTimer, IGameSparksTimer
	{
		private Action callback;
		private int interval;
		private long elapsedTicks;
		private bool running;
		private TimerController controller;

		public UnityTimer ()
		{
		}

		/// <summary>
		/// Registers this timer with the controller. Stop uses the controller later, so this must
		/// be called before Stop.
		/// </summary>
		public void SetController(TimerController controller) {
			this.controller = controller;
			this.controller.AddTimer (this);
		}

		public void Initialize(int interval, Action callback) 
		{
			this.callback = callback;
			this.interval = interval;
			running = true;
		}
		public void Trigger() {
		}
		public void Stop() 
		{
			running = false;
			callback = null;
			controller.RemoveTimer (this);
		}

		public void Update(long ticks)
		{
			if (running) {
				elapsedTicks += ticks;
				// The interval and the elapsed time are in milliseconds. The timer fires at most once
				// per Update and carries the remainder over: with an interval of 5, 12 elapsed
				// milliseconds fire once and keep 7, so it fires again on the next Update.
				if( elapsedTicks > interval ) {
					elapsedTicks -= interval;
					if( callback != null ) {
						callback();
					}
				}
			}
		}
	}
}
