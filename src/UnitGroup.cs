/*
 * A duplicate-free, ordered set of units that gameplay actions can fill, query and iterate. Units
 * can be added one at a time, from what a unit collides with, from the current level, or from
 * arrays, and they can be read by count, clamped index, random pick, first or last. Create stores
 * each new group in the static lastCreatedUnitGroup. RunGroupAction and RunGroupAction_R pass each
 * unit to an ActionDataArray through the static SelectUnit, so actions find their current unit
 * there rather than through a parameter. Null entries are pruned while iterating.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位组
/// </summary>
[FunctionClassInfo(Name = "单位组")]
public class UnitGroup
{

    /// <summary>
    /// 最后创建的单位组
    /// </summary>
    [FunctionInfoAttribute(Name = "最后创建的单位组", Type = "R")]
    public static UnitGroup lastCreatedUnitGroup;


    /// <summary>
    /// 选取单位
    /// </summary>
    [FunctionInfoAttribute(Name = "选取单位", Type = "R")]
    public static Unit SelectUnit;

    /// <summary>
    /// Insertion order is kept, and Add rejects duplicates, so each unit appears at most once.
    /// </summary>
    List<Unit> list = new List<Unit>();

    /// <summary>
    /// 创建单位组
    /// </summary>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "创建单位组", Text = "创建一个单位组")]
    public static UnitGroup Create()
    {
        // Each call overwrites the static, so it always refers to the newest group only.
        lastCreatedUnitGroup = new UnitGroup();
        return lastCreatedUnitGroup;
    }

    /// <summary>
    /// 添加单位
    /// </summary>
    /// <param name="unit"></param>
    [FunctionInfoAttribute(Name = "添加单位", Text = "为·添加·")]
    public void Add(Unit unit)
    {
        // Adding a unit that is already present does nothing, so the count stays the same.
        if (!list.Contains(unit))
        {
            list.Add(unit);
        }
    }

    /// <summary>
    /// 添加与其碰撞到的所有单位
    /// </summary>
    /// <param name="unit"></param>
    [FunctionInfoAttribute(Name = "添加与其碰撞到的所有单位", Text = "为·添加与·碰撞到的所有单位")]
    public void Add_Collision(Unit unit)
    {
        // Each unit found by the collision check goes through Add, so units already in the group
        // are skipped.
        Unit[] units = unit.uc.CheckAllCollisionUnit();
        for (int i = 0; i < units.Length; i++)
        {
            Add(units[i]);
        }
    }
    /// <summary>
    /// 添加关卡内所有单位
    /// </summary>
    [FunctionInfoAttribute(Name = "添加关卡内所有单位", Text = "为·添加当前关卡内所有单位")]
    public void AddLevelAllUnit()
    {
        Level level = Level.GetCurrentLevel();
        // When there is no current level, nothing is added.
        if (level != null)
        {
            Unit[] us = level.GetAllUnit();
            for (int i = 0; i < us.Length; i++)
            {
                Add(us[i]);
            }
        }
    }

    /// <summary>
    /// 批量添加单位
    /// </summary>
    /// <param name="units"></param>
    public void Add_Array(Unit[] units)
    {
        // A null array is a no-op, and each element goes through the duplicate check in Add.
        if (units == null)
        {
            return;
        }
        for (int i = 0; i < units.Length; i++)
        {
            Add(units[i]);
        }
    }

    /// <summary>
    /// 删除单位
    /// </summary>
    /// <param name="unit"></param>
    [FunctionInfoAttribute(Name = "删除单位", Text = "从·中删除·")]
    public void Remove(Unit unit)
    {
        // Add prevents duplicates, so removing the first occurrence removes the unit entirely.
        if (list.Contains(unit))
        {
            list.Remove(unit);
        }
    }

    /// <summary>
    /// 批量删除单位
    /// </summary>
    /// <param name="units"></param>
    public void Remove_Array(Unit[] units)
    {
        if (units == null)
        {
            return;
        }
        for (int i = 0; i < units.Length; i++)
        {
            Remove(units[i]);
        }
    }

    /// <summary>
    /// 清空单位组
    /// </summary>
    [FunctionInfoAttribute(Name = "清空单位组", Text = "清空·")]
    public void Clear()
    {
        list.Clear();
    }

    /// <summary>
    /// 获取单位组中单位数量
    /// </summary>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "单位组中单位数量", Text = "·中单位数量")]
    public int GetUnitCount()
    {
        return list.Count;
    }

    /// <summary>
    /// 获取指定下标的单位
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "获取单位(指定下标)", Text = "从·中获取下标为·的单位")]
    public Unit GetUnit(int index)
    {
        // An empty group returns null, and an out-of-range index is clamped instead of throwing.
        // With 3 units, index -3 gives element 0 and index 7 gives element 2.
        if (list.Count <= 0)
        {
            return null;
        }
        if (index < 0)
        {
            index = 0;
        }
        else if (index > list.Count - 1)
        {
            index = list.Count - 1;
        }
        return list[index];
    }

    /// <summary>
    /// 获取随机单位
    /// </summary>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "获取单位(随机)", Text = "从·中随机获取一个单位")]
    public Unit GetRandomUnit()
    {
        if (list.Count <= 0)
        {
            return null;
        }
        // The integer overload of Random.Range excludes its upper bound, so the result is always a
        // valid index from 0 to Count-1.
        int index = Random.Range(0, list.Count);
        return list[index];
    }

    /// <summary>
    /// 获取第一个单位
    /// </summary>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "获取单位(第一个)", Text = "从·中获取第一个单位")]
    public Unit GetUnit_First()
    {
        if (list.Count <= 0)
        {
            return null;
        }
        else
        {
            return list[0];
        }
    }

    /// <summary>
    /// 获取最后一个单位
    /// </summary>
    /// <returns></returns>
    [FunctionInfoAttribute(Name = "获取单位(最后一个)", Text = "从·中获取最后一个单位")]
    public Unit GetUnit_Last()
    {
        if (list.Count <= 0)
        {
            return null;
        }
        else
        {
            return list[list.Count - 1];
        }
    }

    /// <summary>
    /// 选取单位组内所有单位做动作
    /// </summary>
    /// <param name="ada"></param>
    [FunctionInfoAttribute(Name = "选取单位组内所有单位做动作", Text = "选取·内所有单位做动作")]
    public void RunGroupAction(ActionDataArray ada)
    {
        // Null (destroyed) entries are removed in place. The i-- re-checks the slot the next
        // element shifted into. For [A, null, B], i=1 removes the null, i drops to 0, and the loop
        // then continues at i=1 with B.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                i--;
                continue;
            }
            // SelectUnit is shared static state that actions read. After the loop it still holds
            // the last unit processed.
            SelectUnit = list[i];
            ada.Run();
        }
    }

    /// <summary>
    /// 选取单位组内所有单位做动作(逆向)
    /// </summary>
    /// <param name="ada"></param>
    [FunctionInfoAttribute(Name = "选取单位组内所有单位做动作(逆向)", Text = "选取·内所有单位做动作(逆向)")]
    public void RunGroupAction_R(ActionDataArray ada)
    {
        // Walking backwards means RemoveAt only shifts elements that were already visited, so no
        // index correction is needed.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                continue;
            }
            SelectUnit = list[i];
            ada.Run();
        }
    }
}
