/*
 * Replays a recorded UnitRECAction sequence on a spawned object that uses the "Player" animation
 * data, advancing one step per FixedUpdate. Each action first waits out its waitTime, counted down
 * by fixedDeltaTime, and is then applied. Position changes are interpolated over waitFrame fixed
 * steps. SetFrame fast-forwards by running silent steps that skip visible position and animation
 * updates. The object destroys itself once the actions run out.
 */
using UnityEngine;

public class UnitPlayback : MonoBehaviour
{

    public static UnitPlayback Create(UnitRECInfo uri)
    {
        // This overload adds the frame delay and an optional floating name label offset above the
        // object.
        UnitPlayback up = Create(uri.uras);
        up.waitFrame = uri.waitFrame;
        if (uri.playerName != null)
        {
            up.ft = UI_FloatingTextManager.CreateFloatingText(uri.playerName, up.transform);
            up.ft.SetOffset(new Vector2(0f, 0.25f));
        }
        return up;
    }

    float defScale = 1.75f;
    UnitRECAction[] uraArray;
    string levelID;
    Vector2 targetPos;
    Vector2 pos;
    UI_FloatingText ft;

    UnitAnimation ua;
    bool isHide;
    static UnitPlayback Create(UnitRECAction[] uraArray)
    {
        UnitPlayback up = OBJ.Create("Tool/UnitPlayback", null).GetComponent<UnitPlayback>();
        up.ua = up.GetComponent<UnitAnimation>();
        up.ua.SetAnimationData(GameData.GetInstance().ada.GetAnimationData("Player"));
        if (uraArray != null && uraArray.Length > 0)
        {
            for (int i = 0; i < uraArray.Length; i++)
            {
                // waitTime_ is the working countdown that Run decrements. It is reset from
                // waitTime on the shared action objects so the same array can be replayed.
                uraArray[i].waitTime_ = uraArray[i].waitTime;
            }
        }
        up.uraArray = uraArray;
        return up;
    }

    UnitRECAction GetURA()
    {
        if (uraArray == null || uraArray.Length <= 0)
        {
            return null;
        }
        if (playbackIndex >= uraArray.Length)
        {
            return null;
        }
        return uraArray[playbackIndex];
    }

    int playbackIndex = 0;

    /// <summary>
    /// Runs frame-1 silent steps and then one normal step. For frame=3 that is two silent and one
    /// visible; frame&lt;=0 does nothing.
    /// </summary>
    public void SetFrame(int frame)
    {
        if (frame > 0)
        {
            for (int i = 0; i < frame - 1; i++)
            {
                Run(true);
            }
            Run();
        }
    }

    UnitRECAction ura;
    int waitFrame;
    int waitFrame_;

    bool isPause;

    public void SetPos(Vector2 v)
    {
        transform.position = new Vector3(v.x, v.y, -0.01f);
    }

    public void Pause()
    {
        isPause = true;
    }
    public void UnPause()
    {
        isPause = false;
    }

    bool isEnd;

    void Run(bool isSetFrame = false)
    {
        if (isEnd)
        {
            return;
        }
        if (isPause)
        {
            // While paused, the object is parked at Data.NullVector2 on every step.
            SetPos(Data.NullVector2);
            return;
        }
        if (waitFrame_ > 0)
        {
            waitFrame_--;
            if (!isSetFrame)
            {
                // The lerp fraction climbs toward 1 as waitFrame_ counts down. With waitFrame 4,
                // the successive fractions are 0.25, 0.5, 0.75 and 1. With waitFrame 0 this branch
                // never runs.
                SetPos(Vector2.Lerp(pos, targetPos, 1 - (float)waitFrame_ / waitFrame));
            }
            return;
        }
        if (!isSetFrame)
        {
            SetPos(targetPos);
        }
        pos = targetPos;
        waitFrame_ = waitFrame;
        if (!isSetFrame)
        {
            // Since && binds tighter than ||, the object is parked when it is hidden, or when a
            // current level exists and its id differs from the recorded levelID.
            if (isHide || LevelManager.CurrentLevel != null && levelID != LevelManager.CurrentLevel.ld.id)
            {
                transform.position = Data.NullVector2;
            }
        }

        ura = GetURA();
        if (ura == null)
        {
            Destroy(gameObject);
            return;
        }

        // At most one action is applied per step, and only after its countdown expires. Silent
        // steps skip position and animation but still apply rotation, scale, level and hide.
        if (ura.waitTime_ <= 0)
        {
            if (!isSetFrame)
            {
                if (ura.pos != null)
                {
                    // Interpolation starts from where the object currently is, not from the
                    // previous target.
                    pos = transform.position;
                    targetPos = ura.pos.ToVector2();
                }
                if (ura.ani != null)
                {
                    ua.Play(ura.ani);
                }
            }
            if (ura.rotate != null)
            {
                transform.eulerAngles = ura.rotate.ToVector3();
            }
            if (ura.scale != null)
            {
                // Recorded scale is multiplied by defScale (1.75).
                transform.localScale = ura.scale.ToVector3() * defScale;
            }
            if (ura.levelID != null)
            {
                levelID = ura.levelID;
            }
            isHide = ura.isHide;
            playbackIndex++;
        }
        else
        {
            ura.waitTime_ -= Time.fixedDeltaTime;
        }
    }
    void FixedUpdate()
    {
        Run();
    }
}
