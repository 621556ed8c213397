/*
 * Attaches single components to fresh objects from Host and drives them by sending the engine's
 * message names directly, reaching private fields by reflection. Mouse and physics components are
 * checked by the order in which their UnityEvents append to a shared string log. The video
 * controller is checked by the player's time after stepped frames, and the sprite and character
 * sets by the sprite names they report. Character tests first rename placeholder sprites and rerun
 * Awake so that face names can find their parts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using Xunit;

/// <summary>The scene components driven by the engine's messages, on objects of their own.</summary>
public class ComponentTests : PlayTest
{
    /// <summary>
    /// Looks up a non-public instance field by name on the object's runtime type and casts its
    /// value to T; an unknown name gives a null FieldInfo and the call throws.
    /// </summary>
    static T Field<T>(object c, string name)
    {
        return (T)c.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
    }

    /// <summary>
    /// Each invoke of the event appends the event's own field name, so a test can compare the whole
    /// firing order as one joined string.
    /// </summary>
    static void Listen(object c, string evt, List<string> log)
    {
        Field<UnityEvent>(c, evt).AddListener(() => log.Add(evt));
    }

    [Fact]
    public void DraggingMovesTheObjectWithinItsLimits()
    {
        // The drag is relative to the press: the pointer moves by (2, 3), from (2, 2) to (4, 5),
        // so the object at (1, 1, 5) lands on (3, 4, 5) with z unchanged.
        var drag = Host.CreateObject("Box").AddComponent<DragMoveObject>();
        var go = drag.gameObject;
        go.transform.position = new Vector3(1, 1, 5);
        Host.Mouse(go, "OnMouseDown", new Vector3(2, 2, 0));
        Host.Mouse(go, "OnMouseDrag", new Vector3(4, 5, 0));
        Assert.Equal("(3, 4, 5)", go.transform.position.ToString());
        Host.Mouse(go, "OnMouseUp", new Vector3(4, 5, 0));

        // From (3, 4) the press at (4, 4) and drag to (10, 2) would give (9, 2); x is held at
        // limit_max.x = 5.
        drag.limit_on = true;
        drag.limit_max = new Vector3(5, 5, 10);
        Host.Mouse(go, "OnMouseDown", new Vector3(4, 4, 0));
        Host.Mouse(go, "OnMouseDrag", new Vector3(10, 2, 0));
        Assert.Equal("(5, 2, 5)", go.transform.position.ToString());
        // Offsets are taken from the press point, not the last drag: x is 3 + (3 − 4) = 2, and y
        // would be 4 + (−3 − 4) = −3, which the expected 0 shows held at a lower bound.
        Host.Mouse(go, "OnMouseDrag", new Vector3(3, -3, 0));
        Assert.Equal("(2, 0, 5)", go.transform.position.ToString());
    }

    [Fact]
    public void PressReleaseHoldAndExitFireInOrder()
    {
        var trigger = Host.CreateObject("Button").AddComponent<UnityEventTrigger>();
        var log = new List<string>();
        foreach (var e in new[] { "On_Press", "On_Release", "On_Hold", "On_Exit" }) Listen(trigger, e, log);
        // Over fires On_Hold only between a press and an exit, so the Over before any press, after
        // the release and after the exit add nothing; the second Exit adds nothing, and an Up
        // after the exit still fires On_Release.
        foreach (var m in new[] { "OnMouseOver", "OnMouseDown", "OnMouseOver", "OnMouseUp", "OnMouseOver",
                                  "OnMouseDown", "OnMouseExit", "OnMouseOver", "OnMouseExit", "OnMouseUp" }) {
            Host.Mouse(trigger.gameObject, m, Vector3.zero);
        }
        Assert.Equal("On_Press,On_Hold,On_Release,On_Press,On_Exit,On_Release", string.Join(",", log));
    }

    [Fact]
    public void OnlyANamedTargetFiresEnterStayAndExit()
    {
        var physics = Host.CreateObject("Floor").AddComponent<UnityPhysicsTrigger>();
        // The list holds a separate GameObject that only shares the name "Ball" with the body sent
        // below, so the match the log shows is made by name.
        typeof(UnityPhysicsTrigger).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(physics, new List<GameObject> { new GameObject("Ball") });
        var log = new List<string>();
        foreach (var e in new[] { "Enter_Event", "Stay_Event", "Exit_Event" }) Listen(physics, e, log);
        var ball = Host.CreateObject("Ball");
        var other = Host.CreateObject("Other");
        // "Other" goes first and fires nothing; the ball then fires Enter, Stay and Exit once for
        // collisions and once for triggers, the six expected entries.
        foreach (var body in new[] { other, ball }) {
            foreach (var phase in new[] { "Enter", "Stay", "Exit" }) physics.SendMessage("OnCollision" + phase, new Collision(body));
            foreach (var phase in new[] { "Enter", "Stay", "Exit" }) physics.SendMessage("OnTrigger" + phase, body.GetComponent<Collider>());
        }
        Assert.Equal("Enter_Event,Stay_Event,Exit_Event,Enter_Event,Stay_Event,Exit_Event", string.Join(",", log));

        // Another object leaving the trigger does not stop the Stay events of the target still in it.
        log.Clear();
        physics.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        physics.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        physics.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
        physics.SendMessage("OnTriggerStay", ball.GetComponent<Collider>());
        Assert.Equal("Enter_Event,Stay_Event", string.Join(",", log));
    }

    [Fact]
    public void TheVideoPlaysStepsPausesAndStops()
    {
        var video = Host.CreateObject("Movie").AddComponent<VideoController>();
        // Each Host.Frame advances the controller's private player; the expected times show 0.02 s
        // per frame at speed 1.
        var player = Field<VideoPlayer>(video, "unity_video");
        Host.Frame();
        Assert.False(player.isPlaying);
        video.Play();
        Host.Frame();
        Assert.True(player.isPlaying);
        Assert.Equal(0.02, player.time, 4);
        video.Pause();
        Host.Frame();
        Assert.False(player.isPlaying);
        Assert.Equal(0.02, player.time, 4);
        // Even from the paused state, PlayForward(2) moves two frames' worth, 0.02 to 0.06, and
        // PlayReverse(1) one frame back, 0.06 to 0.04.
        video.PlayForward(2);
        Host.Frame();
        Assert.Equal(0.06, player.time, 4);
        video.PlayReverse(1);
        Host.Frame();
        Assert.Equal(0.04, player.time, 4);
        video.Back();
        Host.Frame();
        Assert.Equal(0.98, player.time, 4);
        video.Stop();
        Host.Wait(0.1f);
        Assert.Equal(0, player.time);

        // Stepping right after Play takes over from the player's own playback.
        video.Play();
        Host.Frame();
        video.PlayForward(2);
        Host.Frame();
        Assert.False(player.isPlaying);
        Assert.Equal(0.06, player.time, 4);
    }

    [Fact]
    public void SteppingStopsAtEitherEndOfTheClip()
    {
        var video = Host.CreateObject("Movie").AddComponent<VideoController>();
        var player = Field<VideoPlayer>(video, "unity_video");
        // Stepping at speed 2 for a second would pass 2.0, yet the time ends between 1.0 and 1.05,
        // and stepping back for 1.2 s ends between −0.03 and 0, so stepping is held near each end.
        video.PlayForward(2);
        Host.Wait(1f);
        Assert.InRange(player.time, 1.0, 1.05);
        video.Back();
        Host.Wait(1.2f);
        Assert.InRange(player.time, -0.03, 0.0);
    }

    [Fact]
    public void SpritesChangeByNameOrNumber()
    {
        // Both controller types take the same calls through dynamic; the number reported matches
        // the one in the sprite name, 3 for sprite_3.
        foreach (dynamic sprite in new object[] { Host.CreateObject("Sprite").AddComponent<SpriteController>(),
                                                  Host.CreateObject("UI_Sprite").AddComponent<UI_SpriteController>() }) {
            sprite.Change("sprite_3");
            Assert.Equal("sprite_3", (string)sprite.GetNowSprite());
            Assert.Equal(3, (int)sprite.GetNowSpriteNum());
            sprite.ChangeNum(5);
            Assert.Equal("sprite_5", (string)sprite.GetNowSprite());
            Assert.Equal(5, (int)sprite.GetNowSpriteNum());
            ClearOutput();
            // An unknown name keeps the current sprite and prints an error line instead.
            sprite.Change("missing");
            Assert.Equal("sprite_5", (string)sprite.GetNowSprite());
            Assert.Contains("log: Error: missing is not.", Output);
        }
    }

    // The placeholder part sprites are named sprite_0..; give the first ones the character's names
    // and let Awake cache them again.
    static void Parts(UI_SpriteController parts, string names)
    {
        var list = names.Split(',');
        for (int i = 0; i < list.Length; i++) parts.sprites[i].name = list[i];
        Field<List<string>>(parts, "name").Clear();
        typeof(UI_SpriteController).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parts, null);
    }

    /// <summary>
    /// Three character types share the same field and method names, so dynamic lets one helper
    /// build and rename any of them.
    /// </summary>
    static dynamic Chara<T>(string eyes, string mouths) where T : MonoBehaviour
    {
        dynamic chara = Host.CreateObject(typeof(T).Name).AddComponent<T>();
        Parts(chara.eye_parts, eyes);
        Parts(chara.mouth_parts, mouths);
        return chara;
    }

    /// <summary>
    /// The active emo_parts are written as their indices joined by commas: "0,4" means elements 0
    /// and 4 are on, "" means none.
    /// </summary>
    static void Face(dynamic chara, string face, string eye, string mouth, string emo)
    {
        chara.ChangeFace(face);
        Assert.Equal(eye, (string)chara.eye_parts.GetNowSprite());
        Assert.Equal(mouth, (string)chara.mouth_parts.GetNowSprite());
        GameObject[] parts = chara.emo_parts;
        Assert.Equal(emo, string.Join(",", Enumerable.Range(0, parts.Length).Where(i => parts[i].activeSelf)));
    }

    [Fact]
    public void EachCharacterSwitchesFacesAndBodies()
    {
        var man_01 = Chara<CharaSet_Man_01>("steve_eye_normal,steve_eye_odoroku", "steve_mouth_normal,steve_mouth_mu");
        Face(man_01, "f_odoroku3", "steve_eye_odoroku", "steve_mouth_normal", "0,4");
        Face(man_01, "f_odoroku2", "steve_eye_odoroku", "steve_mouth_mu", "4");
        // An unknown face keeps the previous eye and mouth sprites but leaves no emo part active.
        Face(man_01, "f_unknown", "steve_eye_odoroku", "steve_mouth_mu", "");
        man_01.ChangeBody("b_4");
        Assert.Equal(4, (int)man_01.body_parts.GetNowSpriteNum());

        var man_02 = Chara<CharaSet_Man_02>("tony_eye_komariwarai,tony_eye_hiku", "tony_mouth_uwa,tony_mouth_normal");
        Face(man_02, "f_komaru", "tony_eye_komariwarai", "tony_mouth_uwa", "0");
        Face(man_02, "f_odoroku2", "tony_eye_hiku", "tony_mouth_normal", "0,3");
        man_02.ChangeBody("b_2");
        Assert.Equal(2, (int)man_02.body_parts.GetNowSpriteNum());

        var boy = Chara<CharaSet_Boy>("daniel_eye_odoroku,daniel_eye_keikai", "daniel_mouth_nikkori,daniel_mouth_donaru");
        Face(boy, "f_ikari", "daniel_eye_keikai", "daniel_mouth_donaru", "1");
        Face(boy, "f_normal", "daniel_eye_odoroku", "daniel_mouth_nikkori", "");
        boy.ChangeBody("b_3");
        Assert.Equal(3, (int)boy.body_parts.GetNowSpriteNum());
    }
}
