using System;

namespace DORRITIX.Software.SystemTools.Time
{
	/// <summary>
	/// A simple class to evaluate execution times.
	/// </summary>
	public class Chrono
	{
		public Chrono()
		{
			Start();
		}

		/// <summary>
		/// The value is compared with (uint)Environment.TickCount readings, so it should come from
		/// the same source and scale.
		/// </summary>
		public Chrono(ulong tickCount)
		{
            startTick = tickCount;
            running = true;
        }

		/// <summary>
		/// Starts the chrono; if a start occurred earlier,
		/// the internal stopwatch or timer is restarted.
		/// </summary>
		public void Start()
		{
			// TickCount is a signed millisecond count. Casting to uint maps it onto
			// 0..uint.MaxValue, which wraps about every 49.7 days.
			startTick = (uint)Environment.TickCount;
			running = true;
		}

		/// <summary>
		/// Stops the chrono; if some time was measured, the
		/// measure is kept
		/// </summary>
		public void Stop()
		{
			if(running)
			{
				// Only the first Stop records a tick, and later calls keep the measure.
				stopTick= (uint)Environment.TickCount;
				running = false;
			}
		}

		private ulong Measure()
		{
			if(running)
			{
				stopTick = (uint)Environment.TickCount;
			}
			// One wrap is corrected. For example, start 4294967000 and stop 200 gives 200 +
			// 4294967296 − 4294967000 = 496 ms. Intervals of 49.7 days or more are not measured
			// correctly.
			return (stopTick < startTick    // wrapped round
				? stopTick + uint.MaxValue + 1
				: stopTick) - startTick;
		}

		/// <summary>
		/// Should be true when the chrono is measuring
		/// time; when Stop method is called, becomes false
		/// </summary>
		public bool Running
		{
			get
			{
				return running;
			}
		}

		/// <summary>
		/// Returns the time passed between the last Start 
		/// and the last Stop.
		/// </summary>
		public TimeSpan TimeSpan
		{
			get
			{
				// One millisecond is 10000 TimeSpan ticks of 100 ns.
				return new TimeSpan((long)Measure()*10000L);
			}
		}

		/// <summary>
		/// Returns measured time in milliseconds.
		/// </summary>
		public ulong TotalMilliseconds
		{
			get
			{
				return Measure();
			}
		}

		private ulong startTick;
		private ulong stopTick;
		private bool running;
	}
}
