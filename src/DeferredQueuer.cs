/*
 * Spreads out delayed UI jobs of the same type so they run one slot apart. A per-type count of
 * jobs whose slot has not yet ended sets each new job's delay. Every queued job also schedules a
 * second deferred call that lowers this count once the job's slot is over.
 */
using System;
using System.Collections;
using Microsoft.MediaCenter.UI;

//An article about this implementation is available here
//http://blogs.msdn.com/mediacenter/archive/2007/04/06/06-using-deferred-invokes-in-mce.aspx

namespace LandeRa.Code
{
    public class DeferredQueuer
    {
 
        /// <summary>
        /// Maps each type string to the number of open slots for that type, with a missing key
        /// counting as zero. The map is shared by all callers, so it is only read or written while
        /// it is locked.
        /// </summary>
        private static Hashtable _numberRunningIncrementations = new Hashtable();

        public static void Queue(string type, DeferredHandler job, object args, int timeout)
        {
            int numberRunning;

            lock (_numberRunningIncrementations)
            {
                numberRunning = 0;
                if (_numberRunningIncrementations.ContainsKey(type))
                {
                    numberRunning = (int)_numberRunningIncrementations[type];
                }
                ++numberRunning;
                _numberRunningIncrementations[type] = numberRunning;
                // Example: with timeout 200 and three jobs of one type queued together, the counts
                // become 1, 2 and 3. The jobs then run at 0, 200 and 400 ms, and the count drops
                // at 200, 400 and 600 ms.
                Microsoft.MediaCenter.UI.Application.DeferredInvoke(job, args, new TimeSpan(0, 0, 0, 0, timeout * (numberRunning - 1)));
                Microsoft.MediaCenter.UI.Application.DeferredInvoke(DecrementRunningIncrementations, type, new TimeSpan(0, 0, 0, 0, timeout * (numberRunning)));
            }
        }

        public static void Queue(string type, DeferredHandler job, int timeout)
        {
            Queue(type, job, null, timeout);
        }

        private static void DecrementRunningIncrementations(object args)
        {
            string type = (string)args;
            int numberRunning;
            lock (_numberRunningIncrementations)
            {
                numberRunning = 0;
                if (_numberRunningIncrementations.ContainsKey(type))
                {
                    numberRunning = (int)_numberRunningIncrementations[type];
                }
                --numberRunning;
                _numberRunningIncrementations[type] = numberRunning;
            }
        }
    }
}
