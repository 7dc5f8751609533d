/*
 * Covers the mail, chat, relationship and ranking scenes with several characters sharing one
 * server. One character acts, Game.Enter switches the session to another, and the test checks what
 * that character now sees. Lists are measured by the child count of their panel and read through
 * label paths of the form panel/row/label. Search opens the relationship scene and finds a
 * character by name, and most relationship tests use it to reach the other character's row. Seeded
 * characters, mails and chat lines are expected to exist already.
 */
using ConnectSv;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Returns the child transform count of the named panel, so it counts list rows as scene
    /// objects.
    /// </summary>
    static int Count(string panel) { return Game.Find(panel).transform.childCount; }

    /// <summary>
    /// Loads the relationship scene, opens search, types the name and runs it. Results appear as
    /// rows under panelSearch.
    /// </summary>
    static void Search(string name)
    {
        Game.Run("call ToScene.LoadScene SceneRelationship", "click btnSearch", "type ipfSearch " + name, "click btnSearchEnter");
    }

    [Fact]
    public void MailTabsListTheCharactersMails()
    {
        Game.Enter("kenji", "123456");
        Game.Run("call ToScene.LoadScene SceneMail");
        // The seeded account shows three children in both the battle and the system mail panels.
        Assert.Equal(3, Count("panelBattle"));
        Game.Run("click btnSystem");
        Assert.True(Game.Active("tabSystem") && !Game.Active("tabBattle"));
        Assert.Equal(3, Count("panelSystem"));
        Game.Run("click btnChat");
        Assert.Equal(new[] { "2", "From: Akira", "At: 2026-12-04 12:00:00", "Hi Kenji, want to team up?" },
            new[] { Game.Text("panelChat/1/idS1"), Game.Text("panelChat/1/nameS1"), Game.Text("panelChat/1/createdAt"), Game.Text("panelChat/1/contentChat") });
    }

    [Fact]
    public void MailReplyReachesTheSenderAndDeletedMailStaysGone()
    {
        string a = Game.NewCharacter();
        string b = Game.NewCharacter();
        Search(a);
        // The second character mails the first from its search row. Game.Enter without a password
        // then switches to the first character.
        Game.Run("call ScrRelationship.showMail panelSearch/1/idUserSearch", "type content hello", "click btnSendMail");
        Assert.Equal("Sent", Game.Text("txtNotice"));

        Game.Enter(a);
        Game.Run("call ToScene.LoadScene SceneMail", "click btnChat");
        Assert.Equal(new[] { "From: " + b, "hello" }, new[] { Game.Text("panelChat/1/nameS1"), Game.Text("panelChat/1/contentChat") });
        // Opening the mail and sending with an empty body shows no notice. Only a typed reply is
        // sent.
        Game.Run("call ScrMail.showDetail panelChat/1/idS1", "click btnShowMail", "click btnSendMail");
        Assert.False(Game.Active("panelNotice"));
        Game.Run("type content hi back", "click btnSendMail");
        Assert.Equal("Sent", Game.Text("txtNotice"));
        // Deleting the selected mail leaves one child in the chat panel. Switching tabs reloads
        // the same count, so the deletion is kept on the server.
        Game.Run("call ScrMail.setMailId panelChat/1/idChat", "call ScrMail.setItem panelChat/1", "click btnShowDelete", "click btnConfirm");
        Assert.Equal("Deleted", Game.Text("txtNotice"));
        Assert.Equal(1, Count("panelChat"));
        Game.Run("click btnBattle", "click btnChat");
        Assert.Equal(1, Count("panelChat"));

        Game.Enter(b);
        Game.Run("call ToScene.LoadScene SceneMail", "click btnChat");
        // The reply reaches the original sender under the replier's name.
        Assert.Equal(new[] { "From: " + a, "hi back" }, new[] { Game.Text("panelChat/1/nameS1"), Game.Text("panelChat/1/contentChat") });
    }

    [Fact]
    public void ChatShowsBothChannelsOldestFirstAndOwnLines()
    {
        string a = Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneChat");
        // Both channels list lines oldest first, each as a bold name, a bracketed time, a colon
        // and the text.
        Assert.StartsWith("<b>Akira</b>(2026-12-05 08:00:00): Anyone up for a raid?\n<b>Yumi</b>", Game.Text("txtSv"));
        Assert.StartsWith("<b>Kenji</b>(2026-12-05 09:00:00): Guild war at nine\n<b>Hana</b>", Game.Text("txtGuild"));
        // A sent line appears at once with a bold "me" prefix, before any refresh.
        Game.Run("type ipfChat hello all", "click btnEnter");
        Assert.EndsWith("Count me in\n<b>me: </b>hello all\n", Game.Text("txtSv"));
        Game.Run("click btnGuild", "type ipfChat guild hi", "click btnEnter");
        Assert.True(Game.Active("panelGuild") && !Game.Active("panelSv"));
        Assert.EndsWith("Ready!\n<b>me: </b>guild hi\n", Game.Text("txtGuild"));
        // Refresh rebuilds both channels from the server, where the character's own lines carry
        // its name and a time.
        Game.Run("click btnRefresh");
        Assert.Matches("Count me in\n<b>" + a + @"</b>\(.+\): hello all\n$", Game.Text("txtSv"));
        Assert.Matches("Ready!\n<b>" + a + @"</b>\(.+\): guild hi\n$", Game.Text("txtGuild"));
        // With the connection closed, a send adds nothing to the guild text.
        Connect.CloseConnect();
        Game.Run("type ipfChat lost", "click btnEnter");
        Assert.EndsWith(": guild hi\n", Game.Text("txtGuild"));
    }

    [Fact]
    public void FriendRequestsAreRejectedOrAcceptedThenUndone()
    {
        string a = Game.NewCharacter();
        string b = Game.NewCharacter();
        Search(a);
        Game.Run("call ScrRelationship.setItem panelSearch/1", "call ScrRelationship.addFriend panelSearch/1/idUserSearch");
        Assert.Equal("Added", Game.Text("txtNotice"));
        Game.Enter(a);
        Game.Run("call ToScene.LoadScene SceneRelationship", "click btnRequest");
        Assert.Equal("Name: " + b, Game.Text("panelRequest/1/nameRequest"));
        // Calling request0 on the pending request and then reloading the tabs leaves one child in
        // the request panel.
        Game.Run("call ScrRelationship.setItem panelRequest/1", "call ScrRelationship.request0 panelRequest/1/idRequest");
        Game.Run("click btnFriend", "click btnRequest");
        Assert.Equal(1, Count("panelRequest"));

        Game.Enter(b);
        Search(a);
        Game.Run("call ScrRelationship.addFriend panelSearch/1/idUserSearch");
        Game.Enter(a);
        // A second request from the same character is accepted with request1. It reports Done, and
        // the sender then appears in the friend list.
        Game.Run("call ToScene.LoadScene SceneRelationship", "click btnRequest", "call ScrRelationship.request1 panelRequest/1/idRequest");
        Assert.Equal("Done", Game.Text("txtNotice"));
        Game.Run("click btnFriend");
        Assert.Equal("Name: " + b, Game.Text("panelFriend/1/nameFriend"));
        // The row must be selected with setItem and its detail opened before the unfriend panel
        // shows.
        Game.Run("call ScrRelationship.showDetail panelFriend/1/idFriend", "call ScrRelationship.setItem panelFriend/1", "click btnShowUn");
        Assert.True(Game.Active("panelUnFriend"));
        Game.Run("click btnUnFriend1");
        Assert.Equal("Deleted", Game.Text("txtNotice"));

        Game.Enter(b);
        Game.Run("call ToScene.LoadScene SceneRelationship");
        // The other character's friend panel is back to one child, so the removal applies to both
        // sides.
        Assert.Equal(1, Count("panelFriend"));
    }

    [Fact]
    public void RivalsAreAddedFromSearchAndDropped()
    {
        Game.NewCharacter();
        // An upper-case query matches the two seeded names, so the search ignores case.
        Search("EN");
        Assert.Equal(new[] { "Name: Kenji", "Name: Ren", "Lv: 10" },
            new[] { Game.Text("panelSearch/1/nameSearch"), Game.Text("panelSearch/2/nameSearch"), Game.Text("panelSearch/2/lvSearch") });
        Game.Run("call ScrRelationship.setItem panelSearch/2", "call ScrRelationship.addRival panelSearch/2/idUserSearch", "click btnRival");
        Assert.Equal("Name: Ren", Game.Text("panelRival/1/nameRival"));
        Game.Run("call ScrRelationship.showDetail panelRival/1/idRival", "call ScrRelationship.setItem panelRival/1", "click btnShowUn");
        // A rival row opens the rival removal panel, not the friend one.
        Assert.True(Game.Active("panelUnRival") && !Game.Active("panelUnFriend"));
        Game.Run("click btnUnRival1", "click btnFriend", "click btnRival");
        Assert.Equal(1, Count("panelRival"));
    }

    [Fact]
    public void RankingShowsTopTensOwnPlacesAndEmptyPlaces()
    {
        string a = Game.NewCharacter(1);
        Game.Run("call ToScene.LoadScene SceneRank");
        // Ranking labels are txtRank plus the place, with a trailing 2 for the second board. So
        // txtRank12 is first place there and txtRank102 is tenth. Empty places show only the
        // separators.
        Assert.Equal(new[] { "Yumi - Lv: 15", "Akira - 45", " - Lv: ", " - " }, new[] { Game.Text("txtRank1"), Game.Text("txtRank12"), Game.Text("txtRank10"), Game.Text("txtRank102") });
        // txtMyRank holds the character's own place, which lets the test look up its label by
        // number.
        Assert.Equal(a + " - Lv: 1", Game.Text("txtRank" + Game.Text("txtMyRank")));
        Assert.Equal(a + " - 0", Game.Text("txtRank" + Game.Text("txtMyRank2") + "2"));
        // The plunder and rank buttons switch which board panel is active.
        Game.Run("click btnPlunder");
        Assert.True(Game.Active("panelPlunder") && !Game.Active("panelRank"));
        Game.Run("click btnRank");
        Assert.True(Game.Active("panelRank") && !Game.Active("panelPlunder"));
    }
}
