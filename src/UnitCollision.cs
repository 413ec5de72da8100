using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位碰撞
/// </summary>
public class UnitCollision : MonoBehaviour
{
    /// <summary>
    /// 检测所有碰撞到的单位: the other active units whose box, centred on the position and as
    /// large as the scale, overlaps this unit's
    /// </summary>
    public Unit[] CheckAllCollisionUnit()
    {
        Unit unit = GetComponent<Unit>();
        List<Unit> units = new List<Unit>();
        List<Unit> activeUnitList = UnitManager.GetInstance().ActiveUnitList;
        for (int i = 0; i < activeUnitList.Count; i++)
        {
            Unit other = activeUnitList[i];
            if (other == null || other == unit)
            {
                continue;
            }
            Vector2 d = other.GetPos() - unit.GetPos();
            Vector2 s = other.GetScale();
            Vector2 us = unit.GetScale();
            if (Math.Abs(d.x) * 2 < Math.Abs(s.x) + Math.Abs(us.x) && Math.Abs(d.y) * 2 < Math.Abs(s.y) + Math.Abs(us.y))
            {
                units.Add(other);
            }
        }
        return units.ToArray();
    }
}
