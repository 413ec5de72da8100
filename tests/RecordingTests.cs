/*
 * Tests recording and playback of a unit's state. A recording is expected to store the first step
 * in full and later steps only as changed fields, fold unchanged steps into waits, pause, and stop
 * after 360 seconds. Playback moves a labelled ghost, parks it far away when hidden, paused or in
 * another level, and destroys both at the end.
 */
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class RecordingTests : GameTest
{
    [Fact]
    public void RecordsChangesAndWaits()
    {
        CreateLevel("L1", "P");
        Unit p = Get("P");
        UnitREC rec = UnitREC.Create(p, "g1");
        // Create registers the recording under its key, so the manager hands back the same object.
        Assert.Same(rec, UnitRECManager.Get("g1"));
        Engine.Step();
        p.transform.position = new Vector2(11f, 0f);
        Engine.Step();
        Engine.Step();
        Engine.Step();
        p.ua.Play("Jump");
        Engine.Step();
        // Five steps give four entries: the full first state at x 10, the move to x 11, one wait
        // of 2 × 0.02 = 0.04 s for the two unchanged steps, and the Jump animation.
        UnitRECAction[] uras = rec.GetURAS();
        Assert.Equal(4, uras.Length);
        Assert.Equal("L1", uras[0].levelID);
        Assert.Equal(10f, uras[0].pos.x);
        Assert.Equal(1f, uras[0].scale.y);
        Assert.Null(uras[0].ani);
        Assert.Equal(11f, uras[1].pos.x);
        Assert.Null(uras[1].levelID);
        Assert.Null(uras[1].scale);
        Assert.Equal(0.04f, uras[2].waitTime, 4);
        Assert.Null(uras[2].pos);
        Assert.Equal("Jump", uras[3].ani);
        Assert.Null(uras[3].pos);

        // Handed a unit with no level and no animation, the recording goes on.
        rec.SetUnit(new GameObject("U").AddComponent<Unit>());
        Engine.Step();
        Assert.Equal(0f, rec.GetURAS()[4].pos.x);
        Assert.Null(rec.GetURAS()[4].levelID);

        rec.Delete();
        Assert.Null(UnitRECManager.Get("g1"));
    }

    [Fact]
    public void RecordingPausesAndStopsAfter360Seconds()
    {
        CreateLevel("L1", "P");
        Unit p = Get("P");
        UnitREC rec = UnitREC.Create(p, "g2");
        rec.Pause();
        p.transform.position = new Vector2(11f, 0f);
        Engine.Step();
        Assert.Empty(rec.GetURAS());
        rec.UnPause();
        Engine.Step();
        Assert.Single(rec.GetURAS());
        // 18100 more steps of 0.02 s add 362 s, beyond the 360 s limit.
        for (int i = 0; i < 18100; i++)
        {
            Engine.Step();
        }
        Assert.True(rec.IsOvertime());
        p.transform.position = new Vector2(12f, 0f);
        Engine.Step();
        // Still two entries, so the move to x 12 after the limit is not recorded.
        Assert.Equal(2, rec.GetURAS().Length);
        rec.Delete();
    }

    [Fact]
    public void StepDiffKeepsOnlyChanges()
    {
        CreateLevel("L1", "P");
        Unit p = Get("P");
        UnitRECAction ura = new UnitRECAction();
        ura.Set(p);
        Assert.Equal(10f, ura.pos.x);
        Assert.Equal(1f, ura.scale.x);
        Assert.Equal("L1", ura.levelID);
        Assert.Null(ura.rotate);
        p.ua.Play("Run");
        // Each Set on the same object compares with its last call: only the animation changed, so
        // the other fields go null.
        ura.Set(p);
        Assert.Null(ura.pos);
        Assert.Null(ura.scale);
        Assert.Null(ura.levelID);
        Assert.Equal("Run", ura.ani);
        p.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        // Turning to y 180 sets rotate, and Run, now unchanged, goes back to null.
        ura.Set(p);
        Assert.Equal(180f, ura.rotate.y);
        Assert.Null(ura.ani);
    }

    [Fact]
    public void PlaybackReplaysRecordedWalk()
    {
        LevelManager.CurrentLevel = CreateLevel("L1", "P");
        Unit p = Get("P");
        UnitREC rec = UnitREC.Create(p, "g3");
        p.ua.Play("Run");
        p.transform.position = new Vector2(11f, 0f);
        Engine.Step();
        p.transform.position = new Vector2(12f, 0f);
        Engine.Step();
        Engine.Step();
        Engine.Step();
        p.ua.Play("Idle");
        Engine.Step();
        string json = JsonConvert.SerializeObject(new UnitRECInfo { playerName = "Ann", uras = rec.GetURAS() });
        rec.Delete();
        Assert.DoesNotContain("waitTime_", json);

        UnitPlayback up = UnitPlayback.Create(JsonConvert.DeserializeObject<UnitRECInfo>(json));
        UI_FloatingText label = Object.FindObjectOfType<UI_FloatingText>();
        Assert.Equal("Ann", label.text);
        for (int i = 0; up != null; i++)
        {
            Engine.Step();
            if (up != null)
            {
                log.Add(Pos(up) + " " + up.GetComponent<UnitAnimation>().GetCurrentAnimationName());
                Assert.Equal(1.75f, up.transform.localScale.x);
                Assert.Equal(up.transform.position.y + 0.25f, label.transform.position.y);
            }
        }
        // One parked step first, then one line per recorded step, with the 0.04 s wait holding x
        // 12 for two steps and Idle last.
        Assert.Equal(new[] { Data.NullVector2 + " Run", "(11.00, 0.00) Run", "(12.00, 0.00) Run", "(12.00, 0.00) Run", "(12.00, 0.00) Run", "(12.00, 0.00) Idle" }, log);
        // == is needed because the destroyed label is still a live reference; only Object's
        // operator counts it as null.
        Assert.True(label == null);
    }

    [Fact]
    public void PlaybackParksAndFastForwards()
    {
        LevelManager.CurrentLevel = CreateLevel("L1", "P");
        // The second action is hidden and the third is in L2 while L1 is current, so both should
        // park the ghost.
        UnitRECAction[] uras = { Act(1f, "L1", false), Act(2f, "L1", true), Act(3f, "L2", false), Act(4f, "L1", false), Act(5f, "L1", false) };
        UnitPlayback up = UnitPlayback.Create(new UnitRECInfo { uras = uras });
        for (int i = 0; i < 5; i++)
        {
            Engine.Step();
            log.Add(Pos(up));
        }
        string parked = Data.NullVector2.ToString();
        // The first step parks the ghost before any action; each later step plays the next one.
        Assert.Equal(new[] { parked, "(1.00, 0.00)", parked, parked, "(4.00, 0.00)" }, log);
        up.Pause();
        Engine.Step();
        // Pausing parks the ghost instead of leaving it at x 4.
        Assert.Equal(parked, Pos(up));
        up.UnPause();
        Engine.Step();
        Assert.Equal("(5.00, 0.00)", Pos(up));

        up = UnitPlayback.Create(new UnitRECInfo { uras = uras });
        // Frame 4 shows what the first run's fifth step showed, x 4.
        up.SetFrame(4);
        Engine.Step();
        Assert.Equal("(4.00, 0.00)", Pos(up));
    }

    static UnitRECAction Act(float x, string levelID, bool isHide)
    {
        return new UnitRECAction { pos = VectorData.Create(new Vector2(x, 0f)), levelID = levelID, isHide = isHide };
    }
}
