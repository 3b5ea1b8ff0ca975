/*
 * Holds per-name instance counts, an overall total, and a sorted list of those counts.
 */
using System.Collections.Generic;

public class LeakCounter
{
	public Dictionary<string, int> objectInstances = new Dictionary<string, int>();
	public int allCounters;

	public List<KeyValuePair<string, int>> sortedObjectInstances;
}
