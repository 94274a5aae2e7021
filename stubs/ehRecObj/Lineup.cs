/*
 * Stand-in for Windows Media Center's add-in API (EPG part): the channel lineup that the TV tuner
 * set-up configured. Whoever sets up the host puts the channel numbers and call signs into
 * CallSigns; none are configured by default.
 */
using System.Collections.Generic;

namespace Microsoft.MediaCenter.TV.Epg
{
    public class Lineup
    {
        public static readonly Dictionary<string, string> CallSigns = new Dictionary<string, string>();

        public IDictionary<string, string> GetCallSigns()
        {
            return new Dictionary<string, string>(CallSigns);
        }
    }
}
