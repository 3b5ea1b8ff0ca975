/*
 * Serializable battle map record with id, name and prefab string, plus its table type.
 */
using System;

[Serializable]
public class ConfigBattleMapRecord
{
    public int id;
    public string name;
    public string prefab;
}

public class ConfigBattleMap : BNDataTable<ConfigBattleMapRecord>
{
}
