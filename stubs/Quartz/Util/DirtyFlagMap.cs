// Stand-in for Quartz 1.x: only the members that src calls.
using System.Collections;

namespace Quartz.Util
{
    /// <summary>
    /// A map of job data, read through its non-generic indexer.
    /// </summary>
    public class DirtyFlagMap
    {
        private readonly Hashtable map;

        public DirtyFlagMap(IDictionary map)
        {
            this.map = new Hashtable(map);
        }

        /// <summary>
        /// The value stored under the key, or null when there is none.
        /// </summary>
        public virtual object this[object key]
        {
            get { return map[key]; }
        }
    }
}
