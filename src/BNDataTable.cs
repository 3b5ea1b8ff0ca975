/*
 * A ScriptableObject table of records looked up by the public field named in primaryKeyName. The
 * key is read through reflection and compared via IComparable. GetRecord scans linearly and
 * returns the first match or null. GetRecords uses a binary search and then gathers the
 * neighbouring records with equal keys, so records must be sorted ascending by key. The key field
 * is looked up on first search and cached, and GetRecords relies on BinarySearch having set it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BNDataTable<TRecord> : ScriptableObject where TRecord : class
{
    [SerializeField]
    public List<TRecord> records = new List<TRecord>();
    [SerializeField]
    string primaryKeyName;
    FieldInfo primaryKeyInfo;

    /// <summary>
    /// Searches the range starting at index for length records and returns the match position. When
    /// the key is absent it returns the bitwise complement of the insertion point.
    /// </summary>
    int BinarySearch(int index, int length, object value)
    {

        if (this.records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        // The range must end inside records: with 10 records, index 8 with length 3 is rejected.
        if (index > this.records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }

        if (primaryKeyInfo == null)
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);

        int low = index;
        int high = (index + length) - 1;
        int compareResult = 0;
        try
        {
            while (low <= high)
            {
                // The midpoint is taken as low plus half the span, so low + high is never summed
                // and cannot overflow.
                int mid = low + ((high - low) / 2);
                compareResult = ((IComparable)primaryKeyInfo.GetValue(records[mid])).CompareTo(value);
                if (compareResult == 0)
                {
                    return mid;
                }
                // A positive comparison means the middle key is larger, so the search continues in
                // the lower half.
                if (compareResult > 0)
                {
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }
        }
        catch (Exception exception)
        {
            throw new InvalidOperationException("Comparing threw an exception.", exception);
        }
        // If the key belongs at position 2, this returns ~2 = -3, so every miss is negative.
        return ~low;
    }

    /// <summary>
    /// Linear scan that returns the first position whose key equals value, or -1 when none does.
    /// </summary>
    int NormalSearch(int index, int length, object value)
    {
        if (this.records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        if (index > this.records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }

        if (primaryKeyInfo == null)
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);

        int compareResult = 0;
        for (int i = index; i < length; i++)
        {
            compareResult = ((IComparable)primaryKeyInfo.GetValue(records[i])).CompareTo(value);
            if (compareResult == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Record order does not matter here; returns null when no key matches.
    /// </summary>
    public TRecord GetRecord(object value)
    {
        int index = NormalSearch(0, records.Count, value);
        if (index < 0)
            return null;
        return records[index];

    }

    /// <summary>
    /// Returns every record sharing the key, or null if none does. The list holds earlier matches
    /// from nearest backwards, then the hit, then later matches.
    /// </summary>
    public List<TRecord> GetRecords(object value)
    {
        int index = BinarySearch(0, records.Count, value);
        if (index < 0)
            return null;

        List<TRecord> values = new List<TRecord>();
        // The binary search may land on any one of several equal keys, so the code walks in both
        // directions.
        int finding = index - 1;
        while (finding >= 0 && ((IComparable)primaryKeyInfo.GetValue(records[finding])).CompareTo(value) == 0)
        {
            values.Add(records[finding]);
            finding--;
        }
        values.Add(records[index]);

        finding = index + 1;
        while (finding < records.Count && ((IComparable)primaryKeyInfo.GetValue(records[finding])).CompareTo(value) == 0)
        {
            values.Add(records[finding]);
            finding++;
        }
        return values;
    }
}
