/*
 * Exercises the main scene, the house buildings, the side panels, the info scene and gift codes.
 * Each test makes a fresh character, drives the screens through Game.Run steps (click, type, wait,
 * call) and reads back label text, active state or a database row. One test writes ScrMain's
 * static fields directly to force a redraw, so the tests share that static state.
 */
using System;
using System.Data;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTests
{
    [Fact]
    public void MainScreenShowsTheCharacterAndReloadsChangedFigures()
    {
        string name = Game.NewCharacter();
        Assert.Equal(name, Game.Text("txtName"));
        // A new character starts at level 1 with 0 of 200 experience, 1000 gold, 100 diamonds, 50
        // energy and 10 BP. The later tests count up from these values.
        Assert.Equal(new[] { "1", "0/200", "1000", "100", "50", "10" },
            new[] { Game.Text("txtLv"), Game.Text("txtEx"), Game.Text("txtGold"), Game.Text("txtDiamond"), Game.Text("txtEnergy"), Game.Text("txtBP") });
        Assert.Equal(0f, Game.Get<Slider>("sliderEx").value);
        // The server time label must parse as a time within one minute of the local clock, so it
        // is filled while the scene loads.
        Assert.True(DateTime.Now - DateTime.Parse(Game.Text("txtSvTime")) < TimeSpan.FromMinutes(1));
        Assert.True(Game.Active("panelEvent"));
        Assert.StartsWith("Event:", Game.Text("txtNoticeEvent"));
        // Night covers hours 19 through 5. At 18:30 Hour is 18, which is not greater than 18, so
        // the day background is expected, and it has no sprite.
        bool night = DateTime.Now.Hour > 18 || DateTime.Now.Hour < 6;
        Assert.Equal(night ? "Images/background/night2" : null, Game.Get<Image>("bgDay").sprite?.name);

        // Setting needReload after changing the static values makes the screen redraw within a
        // tenth of a second. The slider is experience over the 200 cap, so 50 / 200 gives 0.25.
        ScrMain.flEx = 50;
        ScrMain.strGold = "1234";
        ScrMain.needReload = true;
        Game.Run("wait 0.1");
        Assert.Equal("1234", Game.Text("txtGold"));
        Assert.Equal(0.25f, Game.Get<Slider>("sliderEx").value);
    }

    [Fact]
    public void HousesOpenForFiveSecondsAndCollectOncePerHour()
    {
        Game.NewCharacter();
        // Clicking a house shows its enter button for only five seconds.
        Game.Run("click btnHouse1");
        Assert.True(Game.Active("btnEnter1"));
        Game.Run("wait 5");
        Assert.False(Game.Active("btnEnter1"));
        Game.Run("click btnHouse2", "click btnEnter2");
        Assert.True(Game.Active("panelHouse2"));
        Game.Run("click btnClosePanel2", "click btnHouse3", "click btnEnter3");
        Assert.False(Game.Active("panelHouse2"));
        Assert.True(Game.Active("panelHouse3"));
        Game.Run("click btnClosePanel3");
        Assert.False(Game.Active("panelHouse3"));

        // The first enter on the fourth house pays 50 gold and 10 energy, taking gold from 1000 to
        // 1050 and energy from 50 to 60. The static gold string follows the same change.
        Game.Run("click btnHouse4", "click btnEnter4");
        Assert.Equal("Done", Game.Text("txtNotice"));
        Assert.Equal(new[] { "1050", "60" }, new[] { Game.Text("txtGold"), Game.Text("txtEnergy") });
        Assert.Equal("1050", ScrMain.strGold);
        // A second enter within the hour opens the panel instead. Its countdown reads just under
        // one hour or exactly one hour.
        Game.Run("click btnEnter4");
        Assert.True(Game.Active("panelHouse4"));
        Assert.Matches(@"^00:59:5\d$|^01:00:00$", Game.Text("txtTimeEnergy"));
        Game.Run("wait 5");
        Assert.False(Game.Active("panelHouse4"));

        // The fifth house pays 50 gold and 5 BP, taking gold from 1050 to 1100 and BP from 10 to
        // 15.
        Game.Run("click btnHouse5", "click btnEnter5");
        Assert.Equal(new[] { "1100", "15" }, new[] { Game.Text("txtGold"), Game.Text("txtBP") });
        Game.Run("click btnEnter5");
        Assert.True(Game.Active("panelHouse5"));
        Assert.NotEqual("", Game.Text("txtTimeBP"));

        // Once the enter button has lapsed, entering the first house again leaves a ScrHouse1
        // script findable on the player.
        Game.Run("wait 5", "click btnHouse1", "click btnEnter1");
        Assert.NotNull(Player.FindScript("ScrHouse1"));
    }

    [Fact]
    public void ToolActivityAndNoticePanelsToggle()
    {
        Game.NewCharacter();
        // Each Open call toggles a panel together with its hide overlay. The tool button turns to
        // -90 degrees when the panel is open and back to 0 when it closes.
        Game.Run("call ScrMain.OpenPanelTool");
        Assert.True(Game.Active("panelTool") && Game.Active("panelHideTool"));
        Assert.Equal(-90f, Game.Find("btnOpenTool").transform.eulerAngles.z);
        Game.Run("call ScrMain.OpenPanelTool");
        Assert.False(Game.Active("panelTool") || Game.Active("panelHideTool"));
        Assert.Equal(0f, Game.Find("btnOpenTool").transform.eulerAngles.z);
        Game.Run("call ScrMain.OpenPanelActivity");
        Assert.True(Game.Active("panelActivity") && Game.Active("panelHideActivity"));
        Game.Run("call ScrMain.OpenPanelActivity");
        Assert.False(Game.Active("panelActivity") || Game.Active("panelHideActivity"));
        Game.Run("call ScrMain.ClosePanelNotice");
        Assert.False(Game.Active("panelEvent"));
        Game.Run("call ScrMain.OpenPanelNotice");
        Assert.True(Game.Active("panelEvent"));
    }

    [Fact]
    public void InfoShowsTheCharacterFigures()
    {
        string name = Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneInfo");
        // The ID label equals Connect.param from its eighth character on. Every battle count
        // starts at zero.
        Assert.Equal(new[] { name, "0", Connect.param.Substring(7), "1", "0", "1000", "100", "50", "10", "0", "0", "0", "0" },
            Array.ConvertAll(new[] { "txtName", "txtVip", "txtID", "txtLv", "txtEx", "txtGold", "txtDiamond", "txtEnergy", "txtBP",
                "txtAtkWin", "txtAtkLose", "txtDefWin", "txtDefLose" }, Game.Text));
    }

    [Fact]
    public void GiftCodeIsGivenOnce()
    {
        Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneSetting", "click btnCode");
        // Submitting an empty code does nothing. A wrong code reports failure and clears the
        // input.
        Assert.False(Game.Active("panelNotice"));
        Game.Run("type ipfCode NOPE", "click btnCode");
        Assert.Equal("Failed!", Game.Text("txtNotice"));
        Assert.Equal("", Game.Get<InputField>("ipfCode").text);
        Game.Run("type ipfCode WELCOME", "click btnCode");
        Assert.Equal("Received", Game.Text("txtNotice"));
        Game.Run("type ipfCode GEMS50", "click btnCode");
        // Together the two codes lift gold from 1000 to 1500 and diamonds from 100 to 150, as read
        // back from the database row.
        DataRow info = Connect.Exec2("EXECUTE dbo.P2Info");
        Assert.Equal(new[] { "1500", "150" }, new[] { info["Gold"].ToString(), info["Diamond"].ToString() });
        // Submitting a code that was already used is refused with its own message.
        Game.Run("type ipfCode WELCOME", "click btnCode");
        Assert.Equal("Previously used code!", Game.Text("txtNotice"));
    }
}
