/*
 * Holds one daily task's progress count and claimed flag, serialized by Newtonsoft.Json under the
 * short keys n and ic.
 */
using UnityEngine;
using Newtonsoft.Json;

public class DailyTaskData
{
    private int number_;
    private bool isClaimed_;

    public DailyTaskData()
    {
        number_ = 0;
        isClaimed_ = false;
    }

    [JsonProperty(PropertyName = "n")]
    public int number
    {
        get { return number_; }
        set { number_ = value; }
    }

    [JsonProperty(PropertyName = "ic")]
    public bool isClaimed
    {
        get { return isClaimed_; }
        set { isClaimed_ = value; }
    }

}
