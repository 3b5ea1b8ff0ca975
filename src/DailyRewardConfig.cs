// The 7-day login reward list, a data asset loaded from Resources "Config/DailyRewardConfig".
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardConfig : ScriptableObject
{
    public List<DailyRewardConfigData> Record = new List<DailyRewardConfigData>();
}
