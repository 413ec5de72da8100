/*
 * Tests the unit registry and per-step dispatch. Units are found by ID through their levels, and a
 * failed lookup stays failed until its ID is cleared. Scene loads empty both registries.
 * FixedUpdate handlers run for every active unit before LateFixedUpdate handlers, and the
 * rigidbody wrapper is checked against physics steps.
 */
using UnityEngine;
using Xunit;

public class UnitManagerTests : GameTest
{
    [Fact]
    public void RegistryFindsAndCreatesUnits()
    {
        Level l1 = CreateLevel("L1", "P", "A");
        Assert.Same(l1, Get("A").GetLevel());
        Level l2 = Level.Create(MakeLevelData("L2", "B", "C"));
        Unit c = Get("C");
        Assert.Same(l2, c.GetLevel());
        Assert.Same(c, Get("C"));
        Assert.Single(l2.GetAllUnit());

        // Loading another scene must leave both the unit list and the level list empty.
        Scene.LoadScene("Other");
        Assert.Empty(UnitManager.GetInstance().UnitList);
        Assert.Empty(LevelManager.GetAllLevel());
    }

    [Fact]
    public void RegistryAsksLevelsOnce()
    {
        Level l1 = CreateLevel("L1", "P", "A");
        Object.Destroy(Get("A").gameObject);
        Assert.Null(Get("A"));
        // A lookup that failed once keeps returning null even after the level can find the unit,
        // until the ID is removed from the external list.
        l1.CanFind = true;
        Assert.Null(Get("A"));
        UnitManager.GetInstance().RemoveIDInExternalLevelUnitIDList("A");
        Assert.Equal("A", Get("A").ID);
        Assert.Null(Get("Z"));
    }

    [Fact]
    public void EventSubscriptions()
    {
        CreateLevel("L1", "P", "A");
        UnitManager um = UnitManager.GetInstance();
        um.AddRegisteredUnitEventInfo(new Unit.RegisteredUnitEventInfo { td = LogAction("all "), ue = UnitEvent.FixedUpdate });
        um.AddRegisteredPlayerUnitEventInfo(new Unit.RegisteredUnitEventInfo { td = LogAction("player "), ue = UnitEvent.LateFixedUpdate });
        CreateLevel("L2", "Q", "B");
        Engine.Step();
        // Handlers subscribed before L2 existed still reach its units. The player handler fires
        // only for P and Q, after every FixedUpdate entry.
        Assert.Equal(new[] { "all P", "all A", "all Q", "all B", "player P", "player Q" }, log);
    }

    [Fact]
    public void UpdateLoop()
    {
        CreateLevel("L1", "P", "A", "B", "C");
        UnitManager um = UnitManager.GetInstance();
        um.AddRegisteredUnitEventInfo(new Unit.RegisteredUnitEventInfo { td = LogAction("F"), ue = UnitEvent.FixedUpdate });
        um.AddRegisteredUnitEventInfo(new Unit.RegisteredUnitEventInfo { td = LogAction("L"), ue = UnitEvent.LateFixedUpdate });
        Data.D_Void late = () => log.Add("E");
        UnitManager.E_UMLateFixedUpdate += late;
        // Inactive A and destroyed B are skipped, so only P and C appear, and the static late
        // event runs last.
        Get("A").gameObject.SetActive(false);
        Object.Destroy(Get("B").gameObject);
        Engine.Step();
        UnitManager.E_UMLateFixedUpdate -= late;
        Assert.Equal(new[] { "FP", "FC", "LP", "LC", "E" }, log);
    }

    [Fact]
    public void RigidbodyMovesObject()
    {
        GameObject obj = new GameObject("Box");
        UnitRigidbody ur = UnitRigidbody.Create(obj);
        Assert.True(obj.GetComponent<Rigidbody2D>().freezeRotation);
        ur.SetVelocity(new Vector2(1f, 0f));
        Engine.Step();
        // One step at velocity 1 moves 0.02, so each step spans 0.02 seconds.
        Assert.Equal("(0.02, 0.00)", Pos(obj.transform));
        ur.AddForce(new Vector2(50f, 0f));
        Engine.Step();
        Assert.Equal(2f, ur.GetVelocity().x, 3);
        ur.Move(new Vector2(5f, 5f));
        Engine.Step();
        Assert.Equal("(5.00, 5.00)", Pos(obj.transform));
        Engine.Step();
        // Move places the body at (5,5) on that step. The next step adds velocity 2 times 0.02,
        // giving 5.04.
        Assert.Equal("(5.04, 5.00)", Pos(obj.transform));
    }
}
