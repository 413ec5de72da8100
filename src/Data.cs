/*
 * Shared helpers: a parameterless delegate type, the parking spot for hidden ghosts, a plain x/y
 * pair that converts to and from vectors, and an ordered list of actions.
 */
using UnityEngine;

public class Data
{
    public delegate void D_Void();

    /// <summary>
    /// 空位置: far outside any level, where hidden ghosts are parked
    /// </summary>
    public static readonly Vector2 NullVector2 = new Vector2(-100000f, -100000f);
}

/// <summary>
/// 向量数据
/// </summary>
public class VectorData
{
    public float x;
    public float y;

    public static VectorData Create(Vector2 v)
    {
        VectorData vd = new VectorData();
        vd.Set(v);
        return vd;
    }

    public void Set(Vector2 v)
    {
        x = v.x;
        y = v.y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, 0f);
    }
}

/// <summary>
/// 动作数组
/// </summary>
public class ActionDataArray
{
    Data.D_Void[] actions;

    public static ActionDataArray Create(params Data.D_Void[] actions)
    {
        ActionDataArray ada = new ActionDataArray();
        ada.actions = actions;
        return ada;
    }

    /// <summary>
    /// 运行
    /// </summary>
    public void Run()
    {
        // Runs each action once, in the order passed to Create; Create with no arguments gives an
        // empty array, so Run then does nothing.
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i]();
        }
    }
}
