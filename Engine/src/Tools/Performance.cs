/*
 * Measures the game time that passes between StartTimer and EndTimer using shared static state, so
 * timings cannot nest and the calls must come in that order.
 */
using System;
using Engine;

namespace Engine.Tools
{
    /// <summary>
    /// Denna klass kan användas till att mäta prestandan av ett block kod
    /// </summary>
    public class Performance
    {
        static TimeSpan deltaTime;
        static TimeSpan startTime;
        static TimeSpan endTime;

        public static TimeSpan DeltaTime
        {
            get
            {
                return deltaTime;
            }
        }

        public static void StartTimer()
        {
            startTime = Engine.GameTime.TotalGameTime;
        }
        public static void EndTimer()
        {
            endTime = Engine.GameTime.TotalGameTime;
            try
            {
                // The difference is truncated to whole milliseconds, so 1000.4 and 1016.9 give 16
                // ms; any exception while building the span yields zero.
                deltaTime = new TimeSpan(0, 0, 0, 0, (int)(endTime.TotalMilliseconds - startTime.TotalMilliseconds));
            }
            catch { deltaTime = new TimeSpan(0); }
        }
    }
}
