/*
 * Records a unit's state into UnitRECAction steps and keeps the recorders reachable by game id
 * through UnitRECManager. Each FixedUpdate compares position, rotation, scale, level, animation
 * and active flag with the previous step. A change creates a new action holding only the changed
 * fields, while unchanged steps add fixedDeltaTime to a wait action. Recording stops after
 * MAXRECTIME seconds. UnitRECInfo bundles the action array with player and version metadata.
 * UnitRECAction.Set is a separate path that diffs a unit against the previous Set call.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// A field left null means "unchanged since the previous action", and playback skips it.
/// </summary>
public class UnitRECAction
{
    public VectorData pos;
    public VectorData rotate;
    public VectorData scale;
    public string levelID;
    public bool isHide;
    public float waitTime;
    /// <summary>
    /// The runtime countdown used by playback is kept out of JSON.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public float waitTime_;
    public string ani;
    public bool isDeath;
    Vector2 cPos;
    Vector2 cRotate;
    Vector2 cScale;
    string cLevelID;
    string cAni;
    bool cIsHide;
    Vector2 lastPos;
    Vector2 lastRotate;
    Vector2 lastScale;
    string lastLevelID;
    string lastAni;
    bool lastIsHide;
    public void Set(Unit unit)
    {
        if (unit == null)
        {
            return;
        }

        cPos = unit.GetPos();
        cRotate = unit.GetRotate_EulerAngles();
        cScale = unit.GetScale();
        if ((unit.GetLevel() != null) && (unit.GetLevel().ld != null))
        {
            cLevelID = unit.GetLevel().ld.id;
        }
        if (unit.ua!=null)
        {
            cAni = unit.ua.GetCurrentAnimationName();
        }

        // Resetting these fields each call leaves only what changed since the previous Set
        // non-null.
        pos = null;
        rotate = null;
        scale = null;
        ani = null;
        levelID = null;
        if (cPos != lastPos)
        {
            // pos, rotate and scale point at reused per-instance buffers, so the next Set that
            // changes them overwrites the same objects.
            pos_.Set(cPos);
            pos = pos_;
        }
        if (cRotate != lastRotate)
        {
            rotate_.Set(cRotate);
            rotate = rotate_;
        }
        if (cScale != lastScale)
        {
            scale_.Set(cScale);
            scale = scale_;
        }
        if (cLevelID != lastLevelID)
        {
            levelID = cLevelID;
        }
        if (unit.ua != null && cAni != lastAni)
        {
            ani = unit.ua.GetCurrentAnimationName();
        }
        lastPos = cPos;
        lastRotate = cRotate;
        lastScale = cScale;
        lastLevelID = cLevelID;
        lastAni = cAni;
        lastIsHide = cIsHide;

        // isHide is written on every call, not only when it changes.
        isHide = !unit.GetActive();
    }


    VectorData pos_ = new VectorData();
    VectorData rotate_ = new VectorData();
    VectorData scale_ = new VectorData();

}

public class UnitRECInfo
{
    public int waitFrame;
    public string playerName;
    public string playerID;
    public int ver;
    public string gVer;
    public UnitRECAction[] uras;
}
public class UnitRECManager
{
    static UnitRECManager instance;

    List<UnitREC> urList = new List<UnitREC>();
    public static UnitRECManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UnitRECManager();
        }
        return instance;
    }

    /// <summary>
    /// Duplicate recorders are ignored.
    /// </summary>
    public static void Add(UnitREC ur)
    {
        if (!GetInstance().urList.Contains(ur))
        {
            GetInstance().urList.Add(ur);
        }
    }

    public static void Remove(UnitREC ur)
    {
        if (GetInstance().urList.Contains(ur))
        {
            GetInstance().urList.Remove(ur);
        }
    }

    /// <summary>
    /// Linear search that returns the first recorder whose id equals gameID by string value, or
    /// null.
    /// </summary>
    public static UnitREC Get(string gameID)
    {
        for (int i = 0; i < GetInstance().urList.Count; i++)
        {
            if (GetInstance().urList[i].id == gameID)
            {
                return GetInstance().urList[i];
            }
        }
        return null;
    }
}
public class UnitREC : MonoBehaviour
{
    /// <summary>
    /// recTime accumulates fixedDeltaTime, so this limit is in seconds: 360 s is six minutes.
    /// </summary>
    const int MAXRECTIME = 360;
    Unit unit;

    float recTime;

    public string id;

    List<UnitRECAction> uraList = new List<UnitRECAction>();

    Vector2 pos;
    Vector2 lastPos;

    public Vector2 rotate;
    public Vector2 lastRotate;

    public Vector2 scale;
    public Vector2 lastScale;

    Level level;
    Level lastLevel;

    string ani;
    string lastAni;

    bool activeSelf;
    bool lastActiveSelf;

    public bool IsOvertime()
    {
        if (recTime > MAXRECTIME)
        {
            return true;
        }
        return false;
    }

    float waitTime;
    public static UnitREC Create(Unit unit, string gameID)
    {
        // The recorder survives scene loads and is registered with UnitRECManager; Delete undoes
        // both.
        UnitREC ur = new GameObject("UnitRec").AddComponent<UnitREC>();
        ur.SetUnit(unit);
        ur.id = gameID;
        DontDestroyOnLoad(ur.gameObject);
        UnitRECManager.Add(ur);
        return ur;
    }

    public void SetUnit(Unit unit)
    {
        this.unit = unit;
    }

    /// <summary>
    /// At 0, every fixed step is sampled; a value n would skip n steps between samples.
    /// </summary>
    public const int waitFrame = 0;
    int waitFrame_;
    void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }
        // A destroyed or unset unit pauses recording until UnPause is called.
        if (unit == null)
        {
            Pause();
            return;
        }

        if (waitFrame_ > 0)
        {
            waitFrame_--;
            return;
        }
        waitFrame_ = waitFrame;

        // Once over the time limit, nothing more is recorded, but the object remains.
        if (IsOvertime())
        {
            return;
        }
        recTime += Time.fixedDeltaTime;

        pos = unit.GetPos();
        scale = unit.GetScale();
        rotate = unit.transform.eulerAngles;
        level = unit.GetLevel();
        if (unit.ua != null)
        {
            ani = unit.ua.GetCurrentAnimationName();
        }
        activeSelf = unit.gameObject.activeSelf;

        // The last values start as zero vectors, null and false, so the first sample records
        // whichever fields differ from those defaults.
        if (pos != lastPos || rotate != lastRotate || scale != lastScale || level != lastLevel || ani != lastAni || activeSelf != lastActiveSelf)
        {
            UnitRECAction ura = CreateURA();
            if (lastLevel != level && level != null)
            {
                // On the first recorded step lastLevel is null, so the level ID is written whenever
                // the unit is in a level; leaving every level writes no ID.
                ura.levelID = level.ld.id;
            }
            if (pos != lastPos)
            {
                ura.pos = VectorData.Create(pos);
            }
            if (scale != lastScale)
            {
                ura.scale = VectorData.Create(scale);
            }
            if (rotate != lastRotate)
            {
                ura.rotate = VectorData.Create(rotate);
            }
            if (ani != lastAni)
            {
                ura.ani = ani;
            }
            if (activeSelf != lastActiveSelf)
            {
                ura.isHide = !activeSelf;
            }
        }
        else
        {
            // A new wait action starts only if the last action carries pos or levelID. Otherwise
            // the time is added to the last action. Example: a pos change makes A, then the next
            // two unchanged steps create B and raise B.waitTime to 2 × fixedDeltaTime.
            UnitRECAction ura = GetWaitURA();
            ura.waitTime += Time.fixedDeltaTime;
        }


        lastPos = pos;
        lastRotate = rotate;
        lastScale = scale;
        lastLevel = level;
        lastAni = ani;
        lastActiveSelf = activeSelf;
    }
    bool isPause;
    public void Pause()
    {
        isPause = true;
    }
    public void UnPause()
    {
        isPause = false;
    }

    /// <summary>
    /// Clears the actions, deregisters the recorder and destroys its object.
    /// </summary>
    public void Delete()
    {
        uraList.Clear();
        uraList = null;
        UnitRECManager.Remove(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns a new array holding references to the recorded action objects.
    /// </summary>
    public UnitRECAction[] GetURAS()
    {
        return uraList.ToArray();
    }

    UnitRECAction CreateURA()
    {
        UnitRECAction ura = new UnitRECAction();
        uraList.Add(ura);
        return ura;
    }
    UnitRECAction GetWaitURA()
    {
        if (uraList.Count <= 0)
        {
            uraList.Add(new UnitRECAction());
        }
        else if (uraList[uraList.Count - 1].pos != null || uraList[uraList.Count - 1].levelID != null)
        {
            uraList.Add(new UnitRECAction());
        }
        return uraList[uraList.Count - 1];
    }
}
