/*
 * Labels that follow a target transform at a set offset and destroy themselves once the target is
 * gone.
 */
using UnityEngine;

/// <summary>
/// 浮动文字管理
/// </summary>
public class UI_FloatingTextManager
{
    /// <summary>
    /// 创建浮动文字
    /// </summary>
    public static UI_FloatingText CreateFloatingText(string text, Transform target)
    {
        UI_FloatingText ft = new GameObject("FloatingText").AddComponent<UI_FloatingText>();
        ft.text = text;
        ft.target = target;
        return ft;
    }
}

/// <summary>
/// 浮动文字
/// </summary>
public class UI_FloatingText : MonoBehaviour
{
    public string text;
    public Transform target;
    Vector2 offset;

    public void SetOffset(Vector2 offset)
    {
        this.offset = offset;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            // The label goes with its target.
            Destroy(gameObject);
            return;
        }
        // LateUpdate comes after the step's FixedUpdate calls, so this uses the target's new
        // place; target (12, 0) with offset (0, 0.25) gives (12, 0.25).
        transform.position = (Vector2)target.position + offset;
    }
}
