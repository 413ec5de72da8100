/*
 * Tests unit groups: membership ignores repeats and null arrays, lookups give null when empty and
 * clamp bad indexes, groups fill from collisions or the current level, and group actions skip
 * destroyed members.
 */
using UnityEngine;
using Xunit;

public class UnitGroupTests : GameTest
{
    [Fact]
    public void Membership()
    {
        Unit[] us = CreateLevel("L1", "P", "A", "B").GetAllUnit();
        UnitGroup g = UnitGroup.Create();
        Assert.Same(g, UnitGroup.lastCreatedUnitGroup);
        g.Add(us[0]);
        g.Add(us[0]);
        Assert.Equal(1, g.GetUnitCount());
        g.Add_Array(us);
        g.Add_Array(null);
        // P is already in, so Add_Array adds only A and B, and the null array adds nothing.
        Assert.Equal(3, g.GetUnitCount());
        g.Remove(us[1]);
        Assert.Equal(2, g.GetUnitCount());
        g.Remove_Array(null);
        g.Remove_Array(new[] { us[0] });
        Assert.Same(us[2], g.GetUnit_First());
        g.Clear();
        Assert.Equal(0, g.GetUnitCount());
    }

    [Fact]
    public void LookUps()
    {
        Unit[] us = CreateLevel("L1", "P", "A", "B").GetAllUnit();
        UnitGroup g = UnitGroup.Create();
        Assert.Null(g.GetUnit(0));
        Assert.Null(g.GetRandomUnit());
        Assert.Null(g.GetUnit_First());
        Assert.Null(g.GetUnit_Last());
        g.Add_Array(us);
        Assert.Same(us[1], g.GetUnit(1));
        // Out-of-range indexes clamp: −5 gives the first unit, 10 the last of three.
        Assert.Same(us[0], g.GetUnit(-5));
        Assert.Same(us[2], g.GetUnit(10));
        Assert.Same(us[0], g.GetUnit_First());
        Assert.Same(us[2], g.GetUnit_Last());
        for (int i = 0; i < 30; i++)
        {
            Assert.Contains(g.GetRandomUnit(), us);
        }
    }

    [Fact]
    public void FilledFromTheWorld()
    {
        Level level = CreateLevel("L1", "P", "A", "B");
        Get("A").transform.position = new Vector2(10.5f, 0.5f);
        UnitGroup g = UnitGroup.Create();
        // A moved to (10.5, 0.5) overlaps P at (10, 0), as 2 × 0.5 = 1 < 1 + 1 on each axis; B at
        // (30, 0) does not.
        g.Add_Collision(Get("P"));
        Assert.Same(Get("A"), g.GetUnit_First());
        Assert.Equal(1, g.GetUnitCount());

        g = UnitGroup.Create();
        g.AddLevelAllUnit();
        // CreateLevel does not set the current level, so nothing is added yet.
        Assert.Equal(0, g.GetUnitCount());
        LevelManager.CurrentLevel = level;
        g.AddLevelAllUnit();
        Assert.Equal(3, g.GetUnitCount());
    }

    [Fact]
    public void GroupActions()
    {
        UnitGroup g = UnitGroup.Create();
        g.Add_Array(CreateLevel("L1", "P", "A", "B", "C").GetAllUnit());
        Object.Destroy(Get("A").gameObject);
        g.RunGroupAction(LogAction(""));
        Object.Destroy(Get("B").gameObject);
        g.RunGroupAction_R(LogAction("R"));
        // The forward run skips the destroyed A; after B goes too, the reverse run gives C then P,
        // leaving two live members.
        Assert.Equal(new[] { "P", "B", "C", "RC", "RP" }, log);
        Assert.Equal(2, g.GetUnitCount());
    }
}
