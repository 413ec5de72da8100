using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡数据
/// </summary>
public class LevelData
{
    public class UnitData
    {
        public string ID;
        public Vector2 pos;
        public bool isPlayerUnit;
    }

    public string id;
    public UnitData[] units;
}

/// <summary>
/// 关卡
/// </summary>
public class Level
{
    public LevelData ld;
    /// <summary>
    /// 可被搜索
    /// </summary>
    public bool CanFind;
    /// <summary>
    /// 创建完成
    /// </summary>
    public bool IsCreateEnd;
    List<Unit> unitList = new List<Unit>();

    public static Level Create(LevelData ld)
    {
        Level level = new Level();
        level.ld = ld;
        LevelManager.AddLevel(level);
        return level;
    }

    /// <summary>
    /// 创建所有单位
    /// </summary>
    public void CreateAllUnit()
    {
        for (int i = 0; i < ld.units.Length; i++)
        {
            CreateUnit(ld.units[i].ID);
        }
        IsCreateEnd = true;
    }

    /// <summary>
    /// 创建单位: null when the level does not place the ID or already has it alive
    /// </summary>
    public Unit CreateUnit(string ID)
    {
        Unit[] us = GetAllUnit();
        for (int i = 0; i < us.Length; i++)
        {
            if (us[i].ID == ID)
            {
                return null;
            }
        }
        for (int i = 0; i < ld.units.Length; i++)
        {
            if (ld.units[i].ID == ID)
            {
                Unit unit = Unit.Create(ID, ld.units[i].isPlayerUnit, this, ld.units[i].pos);
                unitList.Add(unit);
                return unit;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取所有单位
    /// </summary>
    public Unit[] GetAllUnit()
    {
        for (int i = unitList.Count - 1; i >= 0; i--)
        {
            if (unitList[i] == null)
            {
                unitList.RemoveAt(i);
            }
        }
        return unitList.ToArray();
    }

    /// <summary>
    /// 获取当前关卡
    /// </summary>
    public static Level GetCurrentLevel()
    {
        return LevelManager.CurrentLevel;
    }
}

/// <summary>
/// 关卡管理
/// </summary>
public class LevelManager
{
    static List<Level> levelList = new List<Level>();

    /// <summary>
    /// 当前关卡: set by whoever moves the player into a level
    /// </summary>
    public static Level CurrentLevel;

    static LevelManager()
    {
        Scene.ES_OnLoadSceneEnd += Init;
    }

    static void Init()
    {
        levelList.Clear();
        CurrentLevel = null;
    }

    public static void AddLevel(Level level)
    {
        levelList.Add(level);
    }

    public static Level[] GetAllLevel()
    {
        return levelList.ToArray();
    }
}
