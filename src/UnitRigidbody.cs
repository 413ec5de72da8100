/*
 * Adds a Rigidbody2D with rotation frozen and zero linear drag, and passes movement, velocity and
 * force calls through to it.
 */
using UnityEngine;
public class UnitRigidbody : MonoBehaviour
{
    Rigidbody2D r2d;
    public static UnitRigidbody Create(GameObject obj)
    {
        UnitRigidbody ur = obj.AddComponent<UnitRigidbody>();
        ur.r2d = obj.AddComponent<Rigidbody2D>();
        ur.r2d.freezeRotation = true;
        ur.r2d.drag = 0;
        return ur;
    }
    /// <summary>
    /// MovePosition moves the body toward v during the next physics step.
    /// </summary>
    public void Move(Vector2 v)
    {
        r2d.MovePosition(v);
    }

    public void SetVelocity(Vector2 v)
    {
        r2d.velocity = v;
    }
    public Vector2 GetVelocity()
    {
        return r2d.velocity;
    }
    public void AddForce(Vector2 force)
    {
        r2d.AddForce(force);
    }
}
