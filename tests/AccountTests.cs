using ConnectSv;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests
{
    [Fact]
    public void StartConnectsAndOpensLogin()
    {
        Game.Start();
        Assert.NotNull(Player.FindScript("ScrLogin"));
        // The login procedure answers "1" for kenji with 123456, the same pair that the form
        // logins below accept.
        Assert.Equal("1", Connect0.Exec1("EXECUTE dbo.P1Login @UName = 'kenji', @Pass = '123456'"));
    }

    [Fact]
    public void LoginRefusesBadInputAndRemembersTheChoice()
    {
        Game.Start();
        Game.Run("click btnLoginL");
        Assert.Equal("Login failed!", Game.Notice());
        Game.Login("kenji", "wrong");
        Assert.Equal("Login failed!", Game.Notice());
        Game.Login("banned", "123456");
        Assert.Equal("Account is locked!", Game.Notice());
        // The toggle has to be on at the successful login, because the restart below keeps
        // PlayerPrefs.txt and expects the password back in the form.
        Game.Run("toggle tglRememberL on");
        Game.Login("kenji", "123456");
        Assert.NotNull(Player.FindScript("ScrSelectSv"));

        Game.Start(keepPrefs: true);
        Assert.Equal("123456", Game.Get<InputField>("ipfPassL").text);
        // Logging in again with the toggle untouched means the next restart keeps only the name,
        // and the saved password is cleared.
        Game.Login("kenji", "123456");
        Game.Start(keepPrefs: true);
        Assert.Equal("kenji", Game.Get<InputField>("ipfUNameL").text);
        Assert.Equal("", Game.Get<InputField>("ipfPassL").text);

        Game.Run("click btnFogotL");
        Assert.True(Game.Active("panelFogot") && !Game.Active("panelLogin"));
        Game.Run("click btnLoginF", "click btnRegisterL");
        Assert.True(Game.Active("panelRegister") && !Game.Active("panelLogin"));
        Game.Run("click btnLoginR");
        Assert.True(Game.Active("panelLogin") && !Game.Active("panelRegister"));
    }

    [Fact]
    public void RegisterRefusesBadInputThenLogsIn()
    {
        Game.Start();
        string name = Game.NewName();
        // A fresh name with passwords that differ, a and b, must fail, so the refusal comes from
        // the mismatch alone.
        Game.Run("click btnRegisterL", "type ipfUNameR " + name, "type ipfPassR a", "type ipfPass2R b", "click btnRegisterR");
        Assert.Equal("Register failed!", Game.Notice());
        Game.Register("", "a");
        Assert.Equal("Register failed!", Game.Notice());
        Game.Run("click btnLoginR");
        Game.Register("kenji", "a");
        Assert.Equal("Register failed!", Game.Notice());
        Game.Run("click btnLoginR");
        // A single quote in the password must come through registering, filling the login form and
        // logging in.
        Game.Register(name, "it's");
        Assert.True(Game.Active("panelLogin"));
        Assert.Equal(name, Game.Get<InputField>("ipfUNameL").text);
        Assert.Equal("it's", Game.Get<InputField>("ipfPassL").text);
        Game.Run("click btnLoginL");
        Assert.NotNull(Player.FindScript("ScrSelectSv"));
    }

    [Fact]
    public void ChoosingAServerOpensNewUserOrMain()
    {
        Game.Start();
        Game.Login("kenji", "123456");
        Assert.Equal(new[] { "Server 1", "Server 2" }, Game.Get<Dropdown>("drdServer").options.ConvertAll(o => o.text));
        Game.Run("choose drdServer 1", "click btnSelect");
        Assert.NotNull(Player.FindScript("ScrMain"));
        Assert.Equal(" @Id = 1", Connect.param);

        // NewAccount restarts with an account that has no character, so the same button now opens
        // ScrNewUser.
        Game.NewAccount();
        Game.Run("click btnSelect");
        Assert.NotNull(Player.FindScript("ScrNewUser"));
    }

    [Fact]
    public void ChangePasswordChecksInputOldPasswordAndSevenDays()
    {
        string name = Game.NewAccount("old");
        Game.Run("click btnToChangePass", "type ipfOldPass old", "type ipfNewPass new", "type ipfNewPass2 other", "click btnChangePass");
        Assert.Equal("Change password failed!", Game.Notice());
        Game.Run("type ipfOldPass wrong", "type ipfNewPass2 new", "click btnChangePass");
        Assert.Equal("Change password failed!", Game.Notice());
        Game.Run("type ipfOldPass old", "click btnChangePass");
        Assert.Equal("Changed", Game.Notice());
        Assert.True(Game.Active("panelSv"));
        // A second change straight after the first is refused by the seven-day rule.
        Game.Run("click btnToChangePass", "type ipfOldPass new", "type ipfNewPass newer", "type ipfNewPass2 newer", "click btnChangePass");
        Assert.Equal("Password only be changed after 7 days!", Game.Notice());
        Game.Run("click btnBack");
        Assert.True(Game.Active("panelSv") && !Game.Active("panelChangePass"));

        Game.Start();
        Game.Login(name, "new");
        Assert.NotNull(Player.FindScript("ScrSelectSv"));
    }

    [Fact]
    public void NewCharacterNeedsAFreeName()
    {
        string name = Game.NewAccount();
        Game.Run("click btnSelect", "click btnNewUser");
        Assert.Equal("Create failed!", Game.Notice());
        Game.Run("type ipfName Kenji", "click btnNewUser");
        Assert.Equal("Create failed!", Game.Notice());
        Game.Run("type ipfName " + name, "click btnNewUser");
        Assert.NotNull(Player.FindScript("ScrMain"));
        // Substring(7) drops the seven characters " @Id = ", so " @Id = 1" gives "1"; the id
        // handed on must equal what P1SelectSv answers.
        Assert.Equal(Connect.Exec1("EXECUTE dbo.P1SelectSv @UName = '" + name + "',"), Connect.param.Substring(7));
    }

    [Fact]
    public void SecondServerAfterGoingBackTalksToTheSecondServer()
    {
        string name = Game.NewAccount();
        // Server 0 is entered and left before the character is made on server 1, and coming back
        // to server 0 later must still find no character there.
        Game.Run("choose drdServer 0", "click btnSelect", "click btnBack", "choose drdServer 1", "click btnSelect");
        Game.Run("type ipfName " + name, "click btnNewUser");
        Assert.NotNull(Player.FindScript("ScrMain"));
        Game.Load("SceneSelectSv");
        Game.Run("choose drdServer 0", "click btnSelect");
        Assert.NotNull(Player.FindScript("ScrNewUser"));
    }

    [Fact]
    public void AFailingProcedureMakesTheScriptsFallBack()
    {
        Game.Start();
        // An unknown procedure gives "0" from Exec1, a login without its password gives null from
        // Exec2, and the next normal call still answers "1".
        Assert.Equal("0", Connect0.Exec1("EXECUTE dbo.NoSuchProcedure"));
        Assert.Null(Connect0.Exec2("EXECUTE dbo.P1Login @UName = 'x'"));
        Assert.Equal("1", Connect0.Exec1("EXECUTE dbo.P1Login @UName = 'kenji', @Pass = '123456'"));
    }
}
