// The Unity player's part: builds the race scene, plays frames and drives through the gates.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Race keeps the last gRace built by Build in a static field. Play, Drive and Main all act on that
/// field, so Build must run before them.
/// </summary>
public static class Race
{
    static gRace race;

    static T New<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Each Text gets one child Transform, a Text named Shadow, at index 0 of its children list.
    /// </summary>
    static Text Shadowed(string name) {
        var txt = New<Text>(name);
        txt.transform.children.Add(New<Text>("Shadow").transform);
        return txt;
    }

    public static gRace Build() {
        // Clearing the scene list lets tests call Build repeatedly, and Find then sees none of the
        // objects from an earlier build.
        GameObject.all.Clear();
        New<Canvas>("RCCCanvas");
        race = New<gRace>("Race");
        // Each public Text or Image field of gRace is filled with a new object named after the
        // field.
        foreach (var field in typeof(gRace).GetFields()) {
            if (field.FieldType == typeof(Text)) field.SetValue(race, Shadowed(field.Name));
            if (field.FieldType == typeof(Image)) field.SetValue(race, New<Image>(field.Name));
        }
        race.cars = new[] { new GameObject("Car1"), new GameObject("Car2") };
        race.snds = new[] { New<AudioSource>("Key1"), New<AudioSource>("Key2") };
        race.fObj = new GameObject("Finish");
        race.fObj.SetActive(false);
        New<gStart>("STARTPOS").obj = race.gameObject;
        // The loop counts down so that each gate can find the one after it before that gate is
        // deactivated. i=3 makes Check3 with no obj, i=2 links Check2 to Check3, and i=1 links
        // Check1 to Check2, so only Check1 is left active.
        for (int i = 3; i > 0; i--) {
            var check = New<gTrigger>("Check" + i);
            check.obj = GameObject.Find("Check" + (i + 1));
            check.obj?.SetActive(false);
        }
        return race;
    }

    public static void Play(float seconds) {
        for (float t = 0; t < seconds; t += 0.02f) {
            Time.Frame(0.02f);
            // At 0.02 s per frame, every 50th frame prints one status line per simulated second.
            if (Time.frameCount % 50 == 0) Console.WriteLine($"{race.ui_boxes.text} | {race.ui_money.text} | {race.msgText.text}");
        }
    }

    public static void Drive(float seconds, params string[] gates) {
        foreach (var gate in gates) {
            Play(seconds);
            // A gate that is missing or inactive is skipped, and the trigger gets a null collider.
            GameObject.Find(gate)?.SendMessage("OnTriggerEnter", null);
        }
    }

    static void Main(string[] args) {
        Build();
        race.gameObject.SendMessage("Msg", args[1]);
        Drive(float.Parse(args[0]), args[2..]);
        Play(3);
        Console.WriteLine($"{race.fTxt2.text} {race.fTxt3.text}");
        race.GameExit();
    }
}
