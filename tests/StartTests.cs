/*
 * Checks the launch path: the timed splash, the first round's instructions and score, and later
 * rounds that skip the instructions and open the booster popup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashFillsItsBarForSixSecondsThenOpensTheStartMenu()
    {
        Scenes.Register();
        // The bar stands at 50% after 3 of its 6 seconds. The extra wait and frame let the start
        // menu load.
        Wait(3);
        Assert.Contains("LoadingBar: 50%", Screen());
        Wait(3.2f);
        Engine.Frame();
        string screen = Screen();
        Assert.Contains("StartMenu", screen);
        Assert.Contains("[Play]", screen);
        Assert.Equal(GameState.Pregame, MenuManager.instance._CurrentState);
    }

    [Fact]
    public void FirstRoundShowsTheInstructionsAndCountsTheScore()
    {
        Launch();
        Click("Play");
        Assert.Contains("[Go]", Screen());
        Assert.Equal(GameState.Pregame, MenuManager.instance._CurrentState);
        Click("Go");
        Wait(0.4f);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
        Assert.Single(GameManager.instance._Followers);
        Wait(2);
        int score = ScoreManager.instance._ScoreInt;
        Assert.True(score > 1);
        // About one second of game time at the 1.6 scale adds exactly one point to the score.
        Wait(1 / 1.6f);
        Assert.Contains("Score: " + (score + 1), Screen());
        Assert.Contains("Multiplier: <size=75%>x</size>1", Screen());
        Assert.Equal(1, ObscuredPrefs.GetInt("T"));
    }

    [Fact]
    public void LaterRoundsStartAtOnceAndFromTheThirdTheBoosterPopupGivesGemsOnce()
    {
        // T skips the instructions. RDS at 3 makes Play open the booster popup, which grants 100
        // gems, and the round count reads 5 once the round starts.
        ObscuredPrefs.SetInt("T", 1);
        ObscuredPrefs.SetInt("RDS", 3);
        ObscuredPrefs.Save();
        Launch();
        Click("Play");
        Assert.Contains("BoosterPopup", Screen());
        Assert.Equal(100, GameManager.instance._Gems);
        Click("BoostStart");
        Wait(0.5f);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
        Assert.DoesNotContain("BoosterPopup", Screen());
        Assert.Equal(5, GameSettings._RoundPlays);
    }
}
