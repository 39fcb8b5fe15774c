/*
 * A string-keyed store of string values, readable, writable and enumerable as pairs.
 */
using System.Collections.Generic;

namespace PriveTec
{
	public interface IDataStore
	{
		string this[string key] { get; set; }
		IEnumerable<KeyValuePair<string, string>> Items { get; }
	}
}
