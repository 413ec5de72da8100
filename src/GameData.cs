/*
 * Keeps one shared animation table, parsed on first use from the Data/AnimationData text resource
 * as a JSON list, and finds entries in it by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动画数据
/// </summary>
public class AnimationData
{
    public string name;
    public string[] animations;
}

/// <summary>
/// 动画数据数组
/// </summary>
public class AnimationDataArray : List<AnimationData>
{
    public AnimationData GetAnimationData(string name)
    {
        // Linear search: the first entry with that name wins, and a missing name gives null.
        for (int i = 0; i < Count; i++)
        {
            if (this[i].name == name)
            {
                return this[i];
            }
        }
        return null;
    }
}

/// <summary>
/// 游戏数据
/// </summary>
public class GameData
{
    static GameData instance;

    public AnimationDataArray ada;

    public static GameData GetInstance()
    {
        if (instance == null)
        {
            instance = new GameData();
            instance.ada = Newtonsoft.Json.JsonConvert.DeserializeObject<AnimationDataArray>(Resources.Load<TextAsset>("Data/AnimationData").text);
        }
        return instance;
    }
}
