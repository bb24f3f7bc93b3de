/*
 * xUnit tests that build a race through Race.Build, send it messages and simulated frames through
 * the stub engine, and check gRace's texts, sounds, gates and saved money. PlayerPrefs is static
 * and its file stays on disk between tests, so each test sets or reads back only the values it
 * checks.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void StartKeepsChosenCarAndShowsMoney() {
        PlayerPrefs.SetInt("currCAR", 2);
        PlayerPrefs.SetInt("money", 250);
        var race = Race.Build();
        Race.Play(0.02f);
        // With currCAR at 2, cars[1] must stay findable while Car1 is not.
        Assert.Same(race.cars[1], GameObject.Find("Car2"));
        Assert.Null(GameObject.Find("Car1"));
        Assert.Equal("250$", race.ui_money.text);
    }

    [Fact]
    public void MsgTypesWithKeySoundsThenClears() {
        var race = Race.Build();
        race.gameObject.SendMessage("Msg", "GO");
        Race.Play(0.02f);
        // After a single frame, only the first letter plus a trailing underscore is shown.
        Assert.Equal("G_", race.msgText.text);
        Race.Play(10);
        Assert.Equal("", race.msgText.text);
        Assert.Equal(3, race.snds[0].plays + race.snds[1].plays);
    }

    [Fact]
    public void GameExitSavesMoney() {
        var race = Race.Build();
        race.money = 1234;
        race.GameExit();
        Assert.Contains("money=1234", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void LapOpensCheckpointsTimesAndPaysOnce() {
        var race = Race.Build();
        // Drive plays 5.1 s before each gate, so the timer started at STARTPOS reads five whole
        // seconds when Check1 is entered.
        Race.Drive(5.1f, "STARTPOS", "Check1");
        Assert.Null(GameObject.Find("Check1"));
        Assert.NotNull(GameObject.Find("Check2"));
        Assert.Matches(@"TIME: 00:05:\d{3}$", race.ui_boxes.text);
        int money = race.money;
        // STARTPOS is entered twice after the last check, yet both the shown and the saved money
        // rise by the reward only once.
        Race.Drive(5.1f, "Check2", "Check3", "STARTPOS", "STARTPOS");
        Assert.Equal("MONEY: +15576$", race.fTxt3.text);
        Assert.Contains("money=" + (money + 15576), File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void FinishNeedsStartAndPaysNothingPastAMinute() {
        var race = Race.Build();
        // Finish is ignored until FinStart has started the race.
        race.gameObject.SendMessage("Finish");
        Assert.False(race.isFinish);
        race.gameObject.SendMessage("FinStart");
        // Finishing after 61 s is expected to pay nothing.
        Race.Play(61);
        race.gameObject.SendMessage("Finish");
        Assert.Equal("MONEY: +0$", race.fTxt3.text);
    }
}
