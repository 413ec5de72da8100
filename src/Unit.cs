/*
 * Game units and their per-unit events. Create builds an object carrying Unit, UnitAnimation and
 * UnitCollision, places it and hands it to the unit manager, while OnEnable, OnDisable and
 * OnDestroy report the object's state changes to that manager. Action arrays registered under a
 * UnitEvent run from UMFixedUpdate or UMLateFixedUpdate, with UnitGroup.SelectUnit pointing at
 * this unit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位事件
/// </summary>
public enum UnitEvent
{
    FixedUpdate,
    LateFixedUpdate,
}

/// <summary>
/// 单位
/// </summary>
public class Unit : MonoBehaviour
{
    /// <summary>
    /// Pairs an action array with the event that runs it.
    /// </summary>
    public class RegisteredUnitEventInfo
    {
        public ActionDataArray td;
        public UnitEvent ue;
    }

    public string ID;
    public bool IsPlayerUnit;
    public UnitCollision uc;
    public UnitAnimation ua;
    Level level;
    List<RegisteredUnitEventInfo> registeredUnitEventInfoList = new List<RegisteredUnitEventInfo>();

    /// <summary>
    /// 创建单位
    /// </summary>
    public static Unit Create(string ID, bool isPlayerUnit, Level level, Vector2 pos)
    {
        GameObject obj = new GameObject(ID);
        obj.transform.position = pos;
        // Adding the component already fires OnEnable, so the unit joins the active list before
        // its ID and level are set below.
        Unit unit = obj.AddComponent<Unit>();
        unit.ua = obj.AddComponent<UnitAnimation>();
        unit.uc = obj.AddComponent<UnitCollision>();
        unit.ID = ID;
        unit.IsPlayerUnit = isPlayerUnit;
        unit.level = level;
        if (isPlayerUnit)
        {
            // Only player units get animation data, so Play on any other unit changes nothing.
            unit.ua.SetAnimationData(GameData.GetInstance().ada.GetAnimationData("Player"));
        }
        UnitManager.GetInstance().AddUnit(unit);
        return unit;
    }

    void OnEnable()
    {
        UnitManager.GetInstance().AddActiveUnit(this);
    }
    void OnDisable()
    {
        UnitManager.GetInstance().RemoveActiveUnit(this);
    }
    void OnDestroy()
    {
        UnitManager.GetInstance().RemoveUnit(this);
    }

    public Vector2 GetPos()
    {
        return transform.position;
    }
    public Vector2 GetRotate_EulerAngles()
    {
        return transform.eulerAngles;
    }
    /// <summary>
    /// Width and height for UnitCollision's box test.
    /// </summary>
    public Vector2 GetScale()
    {
        return transform.localScale;
    }
    public Level GetLevel()
    {
        return level;
    }
    public bool GetActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 注册单位事件
    /// </summary>
    public void RegisteredUnitEvent(ActionDataArray td, UnitEvent ue)
    {
        RegisteredUnitEventInfo ruei = new RegisteredUnitEventInfo();
        ruei.td = td;
        ruei.ue = ue;
        registeredUnitEventInfoList.Add(ruei);
    }

    public void UMFixedUpdate()
    {
        RunUnitEvent(UnitEvent.FixedUpdate);
    }
    public void UMLateFixedUpdate()
    {
        RunUnitEvent(UnitEvent.LateFixedUpdate);
    }

    void RunUnitEvent(UnitEvent ue)
    {
        // Matching entries run in registration order; an array registered twice runs twice.
        for (int i = 0; i < registeredUnitEventInfoList.Count; i++)
        {
            if (registeredUnitEventInfoList[i].ue == ue)
            {
                // The actions read SelectUnit as the unit the event happened to.
                UnitGroup.SelectUnit = this;
                registeredUnitEventInfoList[i].td.Run();
            }
        }
    }
}
