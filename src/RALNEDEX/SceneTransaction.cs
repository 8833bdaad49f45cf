using System.Collections.Generic;

namespace RALNEDEX
{
    /// <summary>
    /// Values handed from one scene to the next; the one Instance outlives scene loads.
    /// </summary>
    public class SceneTransaction
    {
        private static SceneTransaction instance;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static SceneTransaction Instance
        {
            get { return instance ?? (instance = new SceneTransaction()); }
        }

        public void Put(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>
        /// The default value when nothing was put under the key.
        /// </summary>
        public T Get<T>(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? (T)value : default(T);
        }
    }
}
