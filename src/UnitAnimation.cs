using UnityEngine;

/// <summary>
/// 单位动画
/// </summary>
public class UnitAnimation : MonoBehaviour
{
    AnimationData animationData;
    string currentAnimationName;

    public void SetAnimationData(AnimationData ad)
    {
        animationData = ad;
    }

    /// <summary>
    /// 播放动画: an animation the data does not hold changes nothing
    /// </summary>
    public void Play(string name)
    {
        if (animationData != null && System.Array.IndexOf(animationData.animations, name) >= 0)
        {
            currentAnimationName = name;
        }
    }

    public string GetCurrentAnimationName()
    {
        return currentAnimationName;
    }
}
