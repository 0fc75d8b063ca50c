/*
 * Boots the game from a fresh PlayerPrefs file and checks the starting screen. It also checks that
 * a returning player's factory earns and crushes over 30 seconds of engine time, and that the host
 * answers bad commands with a message.
 */
using UnityEngine;
using Xunit;

// The whole game: booted through the Play host's scenes, as the program joins it.
public class GameStartTests
{
    [Fact]
    public void ANewPlayerBootsToTheMainScreenWithTheGuidance()
    {
        GameHelper.Boot();
        Assert.Equal("200.0K", GameHelper.Text("UIMainFactory/UITop/TopPanle/Text_CurrentMoney"));
        Assert.Equal("0", GameHelper.Text("UIMainFactory/UITop/TopPanle/GemCount/Panel_Count/Text_Count"));
        Assert.NotNull(GameObject.Find("UIGuidanceMask"));
        Assert.True(GameDataUtils.IsinGuidance);
    }

    [Fact]
    public void TheFactoryProducesPressesCrushesAndCollects()
    {
        GameHelper.ReturningPlayer();
        Assert.Equal("$0.00", GameHelper.Text("UIMainFactory/UITop/TopPanle/Button_Collect/Text_Money"));
        Engine.RunSeconds(30);
        Assert.True(GameDataUtils._collectMoney > 0);
        Assert.True(GameDataUtils._achievementBuriedPoint._CurshedNum > 0);
        Assert.NotEqual("$0.00", GameHelper.Text("UIMainFactory/UITop/TopPanle/Button_Collect/Text_Money"));
    }

    [Fact]
    public void AWrongPathOrNumberSaysSoAndNothingBreaks()
    {
        GameHelper.Boot();
        // A missing path or a non-number argument comes back from the host as text, not as a
        // throw. A bare wait defaults to one second.
        Assert.Equal("no such active object: UIMainFactory/Nothing", PlayHost.Run("tap UIMainFactory/Nothing"));
        Assert.Equal("not a number: soon", PlayHost.Run("wait soon"));
        Assert.Equal("waited 1 s", PlayHost.Run("wait"));
    }
}
