/*
 * A lazily created, scene-persistent singleton that tracks every registered unit and the subset
 * that is active. Unit event subscriptions are stored so they reach both existing units and units
 * added later, which means registration order relative to unit creation does not matter. Each
 * physics step runs every active unit's fixed update, then every unit's late fixed update, then
 * raises a static event. GetUnit looks a unit up by ID and, once per ID, falls back to asking
 * levels to create it. All lists are cleared whenever a scene finishes loading.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class UnitManager : MonoBehaviour
{
    static UnitManager instance;

    /// <summary>
    /// One list of subscriptions goes to every unit, the other only to units whose IsPlayerUnit is
    /// true.
    /// </summary>
    List<Unit.RegisteredUnitEventInfo> registeredUnitEventInfoList = new List<Unit.RegisteredUnitEventInfo>();
    List<Unit.RegisteredUnitEventInfo> registeredPlayerUnitEventInfoList = new List<Unit.RegisteredUnitEventInfo>();
    /// <summary>
    /// 所有单位列表
    /// </summary>
    List<Unit> unitList = new List<Unit>();

    public List<Unit> UnitList
    {
        get { return unitList; }
    }

    /// <summary>
    /// 活动单位列表
    /// </summary>
    List<Unit> activeUnitList = new List<Unit>();
    public List<Unit> ActiveUnitList
    {
        get { return activeUnitList; }
    }

    /// <summary>
    /// 外部关卡单位ID列表
    /// </summary>
    List<string> externalLevelUnitIDList = new List<string>();


    void OnEnable()
    {
        // The subscription lives only while the component is enabled. Init then wipes all tracking
        // state at each scene-load end.
        Scene.ES_OnLoadSceneEnd += Init;
    }
    void OnDisable()
    {
        Scene.ES_OnLoadSceneEnd -= Init;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        registeredPlayerUnitEventInfoList.Clear();
        registeredUnitEventInfoList.Clear();
        unitList.Clear();
        activeUnitList.Clear();
        externalLevelUnitIDList.Clear();
    }

    /// <summary>
    /// 添加已注册的单位事件信息
    /// </summary>
    /// <param name="ruei"></param>
    public void AddRegisteredUnitEventInfo(Unit.RegisteredUnitEventInfo ruei)
    {
        // The subscription is applied to current units now and stored so that AddUnit applies it
        // to later ones. Passing the same info again changes nothing.
        if (!registeredUnitEventInfoList.Contains(ruei))
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                unitList[i].RegisteredUnitEvent(ruei.td, ruei.ue);
            }
            registeredUnitEventInfoList.Add(ruei);
        }
    }

    /// <summary>
    /// 添加已注册的玩家单位事件信息
    /// </summary>
    /// <param name="ruei"></param>
    public void AddRegisteredPlayerUnitEventInfo(Unit.RegisteredUnitEventInfo ruei)
    {
        if (!registeredPlayerUnitEventInfoList.Contains(ruei))
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                // Player subscriptions reach player units only, here and in AddUnit.
                if (unitList[i].IsPlayerUnit)
                {
                    unitList[i].RegisteredUnitEvent(ruei.td, ruei.ue);
                }
            }
            registeredPlayerUnitEventInfoList.Add(ruei);
        }
    }

    public void AddUnit(Unit unit)
    {
        // There is no duplicate check here, so adding a unit twice lists it twice and registers
        // its events twice.
        unitList.Add(unit);
        for (int i = 0; i < registeredUnitEventInfoList.Count; i++)
        {
            unit.RegisteredUnitEvent(registeredUnitEventInfoList[i].td, registeredUnitEventInfoList[i].ue);
        }
        // IsPlayerUnit is part of the loop condition, so non-player units skip the player
        // subscriptions entirely.
        for (int i = 0; unit.IsPlayerUnit && i < registeredPlayerUnitEventInfoList.Count; i++)
        {
            unit.RegisteredUnitEvent(registeredPlayerUnitEventInfoList[i].td, registeredPlayerUnitEventInfoList[i].ue);
        }
    }
    /// <summary>
    /// This does not touch the active list; RemoveActiveUnit handles that separately.
    /// </summary>
    public void RemoveUnit(Unit unit)
    {
        unitList.Remove(unit);
    }

    public void AddActiveUnit(Unit unit)
    {
        activeUnitList.Add(unit);
    }
    public void RemoveActiveUnit(Unit unit)
    {
        activeUnitList.Remove(unit);
    }

    /// <summary>
    /// The lookup first matches live units by ID, skipping units with a null ID. On a miss, each
    /// level is asked to create the unit, except levels that have finished creating and are not
    /// CanFind. The first unit created is returned.
    /// </summary>
    public Unit GetUnit(string ID)
    {
        if (ID == null)
        {
            return null;
        }
        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].ID == null)
            {
                continue;
            }
            if (unitList[i].ID.Equals(ID))
            {
                return unitList[i];
            }
        }

        if (!externalLevelUnitIDList.Contains(ID))
        {
            // The ID is recorded before the creation attempt, so a later miss returns null without
            // asking levels again. This lasts until RemoveIDInExternalLevelUnitIDList or Init
            // clears the ID.
            externalLevelUnitIDList.Add(ID);
            Level[] levels = LevelManager.GetAllLevel();
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i].IsCreateEnd && !levels[i].CanFind)
                {
                    continue;
                }
                Unit unit = levels[i].CreateUnit(ID);
                if (unit != null)
                {
                    return unit;
                }
            }
        }

        return null;
    }
    public void RemoveIDInExternalLevelUnitIDList(string id)
    {
        if (externalLevelUnitIDList.Contains(id))
        {
            externalLevelUnitIDList.Remove(id);
        }
    }

    public static UnitManager GetInstance()
    {
        // Unity's overloaded bool conversion treats a destroyed instance as missing, so a fresh
        // manager is created in that case.
        if (!instance)
        {
            instance = new GameObject("UnitManager").AddComponent<UnitManager>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    public static event Data.D_Void E_UMLateFixedUpdate;
    void FixedUpdate()
    {
        // The first pass prunes null entries and runs UMFixedUpdate. Every unit's UMFixedUpdate
        // finishes before any unit's UMLateFixedUpdate runs in the second pass.
        for (int i = 0; i < ActiveUnitList.Count; i++)
        {
            if (ActiveUnitList[i] == null)
            {
                ActiveUnitList.RemoveAt(i);
                i--;
                continue;
            }
            ActiveUnitList[i].UMFixedUpdate();
        }
        for (int i = 0; i < ActiveUnitList.Count; i++)
        {
            ActiveUnitList[i].UMLateFixedUpdate();
        }

        // Listeners run once per physics step, after both unit passes.
        if (E_UMLateFixedUpdate != null)
        {
            E_UMLateFixedUpdate();
        }
    }
}
