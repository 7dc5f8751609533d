/*
 * Checks engine behaviour through Game and Player commands: start-up when the server's address
 * page is missing, background music that follows a saved setting, the first house's random draws,
 * the gallery grid and tabs, the swiper's paging, and scene changes that keep the main canvas.
 * State is read back by path, from AudioPlayerManager's shared audio sources, or from the Swiper's
 * page and position.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests
{
    [Fact]
    public void StartWithoutServerShowsNoticeAndRetries()
    {
        // Without the address page the update check fails and shows the notice, and a retry while
        // the page is still missing shows it again.
        Game.Start(page: false);
        Assert.True(Game.Active("panelNotice"));
        Game.Find("panelNotice").SetActive(false);
        Game.Run("call ScrCheckUpdate.retry");
        Assert.True(Game.Active("panelNotice"));
        Assert.Contains("panelNotice", Game.Run("show"));
        Server.Start(page: true);
        Game.Run("call ScrCheckUpdate.retry");
        Assert.NotNull(Player.FindScript("ScrLogin"));
    }

    [Fact]
    public void MusicFollowsTheSettingAcrossStarts()
    {
        Game.Start();
        Assert.True(AudioPlayerManager.bgAudio.isPlaying);
        Game.Load("SceneMain");
        Assert.False(AudioPlayerManager.bgAudio.isPlaying);
        Assert.True(AudioPlayerManager.bgAudio2.isPlaying);
        Game.Load("SceneSetting");
        Game.Run("call ScrSetting.offMusic");
        Assert.False(AudioPlayerManager.bgAudio2.isPlaying);
        Assert.False(Game.Get<Image>("Music1").enabled);
        Assert.True(Game.Get<Image>("Music2").enabled);

        // The restart keeps PlayerPrefs.txt, so music stays off from start-up on until onMusic
        // starts it again and swaps the two icons back.
        Game.Start(keepPrefs: true);
        Assert.False(AudioPlayerManager.bgAudio.isPlaying);
        Game.Load("SceneMain");
        Assert.False(AudioPlayerManager.bgAudio2.isPlaying);
        Game.Load("SceneSetting");
        Assert.True(Game.Get<Image>("Music2").enabled);
        Game.Run("call ScrSetting.onMusic");
        Assert.True(AudioPlayerManager.bgAudio2.isPlaying);
        Assert.True(Game.Get<Image>("Music1").enabled);
        Assert.False(Game.Get<Image>("Music2").enabled);
    }

    [Fact]
    public void HouseOneDrawsHeadsNewestFirst()
    {
        Game.Start();
        Game.Load("SceneHouse1");
        string previous = null;
        // Draws until a head 2 comes up: each draw moves the last head into imgGet2, which is
        // empty on the first draw, and btn2 shows only after a head 2.
        while (!Game.Active("btn2"))
        {
            Game.Run("click btn1");
            string head = Game.Get<Image>("imgGet1").sprite.name;
            Assert.Contains(head, new[] { "Images/ninja/head/1", "Images/ninja/head/2" });
            Assert.Equal(previous, Game.Get<Image>("imgGet2").sprite?.name);
            Assert.Equal(head.EndsWith("2"), Game.Active("btn2"));
            previous = head;
        }
        // btn2 hides itself, keeps head 2 in imgGet2 and draws again; btn3 shows only if that draw
        // is a head 3.
        Game.Run("click btn2");
        Assert.False(Game.Active("btn2"));
        Assert.Equal(previous, Game.Get<Image>("imgGet2").sprite.name);
        Assert.Equal(Game.Get<Image>("imgGet1").sprite.name.EndsWith("3"), Game.Active("btn3"));
    }

    [Fact]
    public void GalleryListsRowsOfFourAndSwitchesTabs()
    {
        Game.Start();
        Game.Load("SceneGallery");
        Transform panel = Game.Find("panel").transform;
        // There is one child more than the 108 heads; children 1 to 108 carry 69 to 176, which is
        // 108 numbers.
        Assert.Equal(1 + 108, panel.childCount);
        Assert.Equal("69", panel.GetChild(1).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("176", panel.GetChild(108).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("Images/ninja/head/72", panel.GetChild(4).GetComponent<Image>().sprite.name);
        // These positions fit rows of four set 150 apart: child 4 ends the first row at x 450, and
        // child 5 starts the second at x 0, y -150.
        Assert.Equal(450f, panel.GetChild(4).position.x);
        Assert.Equal(new Vector3(0, -150, 0), panel.GetChild(5).position);
        Assert.Equal(4250f, panel.GetComponent<RectTransform>().sizeDelta.y);
        Transform panel2 = Game.Find("panel2").transform;
        Assert.Equal(1 + 63, panel2.childCount);
        Assert.Equal("79", panel2.GetChild(63).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(2450f, panel2.GetComponent<RectTransform>().sizeDelta.y);

        Game.Run("click btnEquip");
        Assert.True(Game.Active("panelEquip") && Game.Active("btnNinja"));
        Assert.False(Game.Active("panelNinja") || Game.Active("btnEquip"));
        Assert.Contains("btnEquip is not active", Game.Run("click btnEquip"));
        Game.Run("click btnNinja");
        Assert.True(Game.Active("panelNinja") && Game.Active("btnEquip"));
        Assert.False(Game.Active("panelEquip"));
    }

    [Fact]
    public void SwiperMovesOnePageOrSnapsBack()
    {
        Game.Start();
        Game.Load("SceneMain");
        Swiper swiper = Game.Get<Swiper>("Swiper");
        // Pages sit 720 apart, with page n at x minus (n-1) times 720: a 300 drag left moves to
        // page 2 at -720, and a 100 drag snaps back.
        Game.Run("drag Swiper -300", "wait 1");
        Assert.Equal(2, swiper.currentPage);
        Assert.Equal(-720f, swiper.transform.position.x);
        Game.Run("drag Swiper -100", "wait 1");
        Assert.Equal(-720f, swiper.transform.position.x);
        // The second drag meets the last page, 3, and stays there; likewise three drags right stop
        // at page 1, at x 0.
        Game.Run("drag Swiper -300", "wait 1", "drag Swiper -300", "wait 1");
        Assert.Equal(3, swiper.currentPage);
        Assert.Equal(-1440f, swiper.transform.position.x);
        Game.Run("drag Swiper 300", "wait 1", "drag Swiper 300", "wait 1", "drag Swiper 300", "wait 1");
        Assert.Equal(1, swiper.currentPage);
        Assert.Equal(0f, swiper.transform.position.x);
    }

    [Fact]
    public void ToSceneSwapsTheSceneAndKeepsTheMainCanvas()
    {
        Game.Start();
        Game.Load("SceneMain");
        GameObject canvas = Game.Find("ScrMain");
        Game.Run("call ToScene.LoadScene SceneGallery");
        Assert.NotNull(Player.FindScript("ScrGallery"));
        Game.Run("call ToScene.LoadScene SceneHouse1");
        Assert.NotNull(Player.FindScript("ScrHouse1"));
        // The gallery's script is gone after the next change, so FindScript throws, while ScrMain
        // is still the very same object.
        Assert.Throws<System.ArgumentException>(() => Player.FindScript("ScrGallery"));
        Assert.True(Game.Find("ScrMain") == canvas);
    }
}
