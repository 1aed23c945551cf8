/*
 * In-memory key-value store: set overwrites, get returns default(T) for a missing key and throws
 * InvalidCastException when the stored value is another type.
 */
using System.Collections.Generic;
namespace torsaTo.common.cache
{
	public class LocalCache: ICache
	{
		Dictionary<string, object> map = new Dictionary<string, object>();
		public void set(string key, object value) {
			map[key] = value;
		}

		public T get<T>(string key) {
			return map.ContainsKey(key) ? (T)map[key] : default(T);
		}
		
		public bool has(string key) {
			return map.ContainsKey(key);
		}
	}
}
