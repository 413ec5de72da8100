using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, as the managers are shared.
/// </summary>
public abstract class GameTest
{
    protected List<string> log = new List<string>();

    protected GameTest()
    {
        Scene.LoadScene("Test");
        UnitGroup.lastCreatedUnitGroup = null;
    }

    /// <summary>
    /// A level whose units stand 10 apart from (10, 0), the first the player's, all created.
    /// </summary>
    protected static Level CreateLevel(string id, params string[] unitIDs)
    {
        Level level = Level.Create(MakeLevelData(id, unitIDs));
        level.CreateAllUnit();
        return level;
    }

    protected static LevelData MakeLevelData(string id, params string[] unitIDs)
    {
        LevelData ld = new LevelData { id = id, units = new LevelData.UnitData[unitIDs.Length] };
        for (int i = 0; i < unitIDs.Length; i++)
        {
            ld.units[i] = new LevelData.UnitData { ID = unitIDs[i], pos = new Vector2(10f * (i + 1), 0f), isPlayerUnit = i == 0 };
        }
        return ld;
    }

    /// <summary>
    /// An action that logs the unit it runs on.
    /// </summary>
    protected ActionDataArray LogAction(string tag)
    {
        return ActionDataArray.Create(() => log.Add(tag + UnitGroup.SelectUnit.ID));
    }

    protected static Unit Get(string ID)
    {
        return UnitManager.GetInstance().GetUnit(ID);
    }

    protected static string Pos(Component c)
    {
        return ((Vector2)c.transform.position).ToString();
    }
}
