/*
 * Builds a level with a player and a slime, records six steps of the player's walk, passes the
 * recording through JSON, replays it as a ghost until that ghost is destroyed, then runs a group
 * action. Each change to the player goes before the Engine.Step that should capture it.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

// Does the host's part: a scene with one level, the player's walk recorded and replayed as a ghost.
Scene.LoadScene("Example");
LevelData ld = new LevelData { id = "Level1", units = new[]
{
    new LevelData.UnitData { ID = "Player", pos = new Vector2(0f, 0f), isPlayerUnit = true },
    new LevelData.UnitData { ID = "Slime", pos = new Vector2(2f, 0f) },
} };
Level level = Level.Create(ld);
level.CreateAllUnit();
LevelManager.CurrentLevel = level;
Unit player = UnitManager.GetInstance().GetUnit("Player");

UnitREC rec = UnitREC.Create(player, "game1");
player.ua.Play("Run");
for (int i = 1; i <= 6; i++)
{
    // Input: the player walks right for three steps, then stands still.
    if (i <= 3)
    {
        // Three steps of 0.5 leave the player at x 1.5.
        player.transform.position = player.GetPos() + new Vector2(0.5f, 0f);
    }
    else
    {
        player.ua.Play("Idle");
    }
    Engine.Step();
    Console.WriteLine($"rec step {i}: player at {player.GetPos()}, {player.ua.GetCurrentAnimationName()}");
}

UnitRECInfo uri = new UnitRECInfo { playerName = "Alice", playerID = "p1", uras = UnitRECManager.Get("game1").GetURAS() };
// Ignoring nulls drops the fields a recorded step left unset.
string json = JsonConvert.SerializeObject(uri, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
Console.WriteLine("recording: " + json);
rec.Delete();

UnitPlayback up = UnitPlayback.Create(JsonConvert.DeserializeObject<UnitRECInfo>(json));
UI_FloatingText label = UnityEngine.Object.FindObjectOfType<UI_FloatingText>();
// The loop ends once the playback object is destroyed, as a destroyed object then compares equal
// to null.
for (int i = 1; up != null; i++)
{
    Engine.Step();
    Console.WriteLine(up != null
        ? $"play step {i}: ghost at {up.transform.position}, {up.GetComponent<UnitAnimation>().GetCurrentAnimationName()}, scale {up.transform.localScale}, label \"{label.text}\" at {label.transform.position}"
        : $"play step {i}: ghost gone");
}

UnitGroup group = UnitGroup.Create();
// The player at x 1.5 and the slime at x 2 overlap by UnitCollision's box test, since 2 × 0.5 = 1
// < 1 + 1.
group.Add_Collision(player);
group.Add(player);
group.RunGroupAction(ActionDataArray.Create(() => Console.WriteLine("group action on " + UnitGroup.SelectUnit.ID)));
