// Host part: the Battle scene (3) and the fight prefabs that Resources.Load hands out.
using UnityEngine;

public static class BattleScene
{
    public static void Build()
    {
    }

    public static void RegisterPrefabs()
    {
    }
}
