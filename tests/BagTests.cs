/*
 * Checks the bag and shop screens for a character made fresh in each test through Game, with the
 * scene opened by ToScene. Tests pick an entry with ScrBag.select or ScrShop.select before a
 * button acts on it, and read panels, texts, sprite names and positions back by path. Gold is
 * checked both in txtGold and in ScrMain.strGold, the value the main screen shares, and one buy is
 * also read back from the database.
 */
using System.Data;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests
{
    /// <summary>
    /// A new character each time, so the starting items, units and gold asserted below are the same
    /// in every test.
    /// </summary>
    static void Bag()
    {
        Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneBag");
    }

    [Fact]
    public void BagListsItemsUnitsByStarAndGems()
    {
        Bag();
        Transform panel1 = Game.Find("panel1").transform;
        Assert.Equal(4, panel1.childCount);
        // Child 3 of panel1 lists item 3, two Gift Boxes, and its sprite path ends in that same
        // id.
        Assert.Equal(new[] { "3", "Gift Box", "2" }, new[] { Game.Text("panel1/3/txtId1"), Game.Text("panel1/3/txtName1"), Game.Text("panel1/3/txtQuantity1") });
        Assert.Equal("Images/item/3", panel1.GetChild(3).GetComponent<Image>().sprite.name);
        Assert.Equal(300f, panel1.GetChild(3).position.x);
        Assert.Equal("1000", Game.Text("txtGold"));
        Assert.Equal("1000", ScrMain.strGold);

        Game.Run("call ScrBag.ninja");
        Transform panel2 = Game.Find("panel2").transform;
        Assert.Equal(10, panel2.childCount);
        Assert.Equal("Images/star/1", Game.Get<Image>("panel2/0/imgStar2Detail").sprite.name);
        Assert.Equal("Images/star/2", Game.Get<Image>("panel2/5/imgStar2Detail").sprite.name);
        Assert.Equal(new[] { "Aoi", "1", "Kai", "0" },
            new[] { Game.Text("panel2/6/txtName2"), Game.Text("panel2/6/txtQuantity2"), Game.Text("panel2/7/txtName2"), Game.Text("panel2/7/txtQuantity2") });
        Assert.Equal(-155f, panel2.GetChild(5).position.y);
        Game.Run("call ScrBag.equip");
        Assert.Equal(10 - 1, Game.Find("panel3").transform.childCount);
        Game.Run("call ScrBag.gem");
        Assert.Equal(new[] { "Ruby", "4", "Sapphire" }, new[] { Game.Text("panel4/1/txtName4"), Game.Text("panel4/1/txtQuantity4"), Game.Text("panel4/2/txtName4") });
    }

    [Fact]
    public void UseChecksTheQuantityAndOpensBoxes()
    {
        Bag();
        // Selecting marks the entry and shows its text, and the maximum button turns the typed 99
        // into 5, all that is held.
        Game.Run("call ScrBag.select panel1/1", "type ipfQuantity 99", "call ScrBag.maxQuantity");
        Assert.True(Game.Active("panel1/1/mark1"));
        Assert.Equal("Restores 10 energy", Game.Text("txtInfoShow"));
        Assert.Equal("5", Game.Get<InputField>("ipfQuantity").text);
        // A non-number and 6, one more than the 5 held, both fail; 2 succeeds and leaves 3.
        Game.Run("type ipfQuantity x", "click btnUse");
        Assert.Equal("Use Failed!", Game.Text("txtNotice"));
        Game.Run("type ipfQuantity 6", "click btnUse");
        Assert.Equal("Use Failed!", Game.Text("txtNotice"));
        Game.Run("type ipfQuantity 2", "click btnUse");
        Assert.Equal("Done", Game.Text("txtNotice"));
        Assert.Equal("3", Game.Text("panel1/1/txtQuantity1"));

        // A Gift Box shows its contents one at a time in panelRoot/2; each closeReturn moves on,
        // and the last one hides panelRoot.
        Game.Run("call ScrBag.select panel1/3", "click btnUse");
        Assert.True(Game.Active("panelRoot/2"));
        Assert.False(Game.Active("panelRoot/3"));
        Assert.Equal(new[] { "Energy Potion", "X2" }, new[] { Game.Text("panelRoot/2/txtReturnName"), Game.Text("panelRoot/2/txtReturnQuantity") });
        Game.Run("call ScrBag.closeReturn");
        Assert.Equal("Exp Scroll", Game.Text("panelRoot/2/txtReturnName"));
        Assert.True(Game.Active("panelRoot/2"));
        Game.Run("call ScrBag.closeReturn");
        Assert.False(Game.Active("panelRoot"));
        // Worked through: the 3 left in panel1/1 above plus the box's two give 5, and the boxes go
        // from 2 to 1.
        Assert.Equal(new[] { "5", "4", "1" }, new[] { Game.Text("panel1/1/txtQuantity1"), Game.Text("panel1/2/txtQuantity1"), Game.Text("panel1/3/txtQuantity1") });
    }

    [Fact]
    public void DetailShowsTheSelectedNinjaOrEquip()
    {
        Bag();
        Game.Run("click btnOpenDetail1");
        Assert.False(Game.Active("panelDetail"));
        Game.Run("call ScrBag.ninja", "call ScrBag.select panel2/2", "click btnOpenDetail1");
        Assert.True(Game.Active("panelDetail"));
        Assert.Equal(new[] { "Ken", "Lv.1", "12", "8" }, new[] { Game.Text("txtDetailName"), Game.Text("txtDetailLv"), Game.Text("txtDetailAtk"), Game.Text("txtDetailDef") });
        Assert.Equal(new[] { "Images/ninja/head/70", "Images/frame/1", "Images/star/1", "Images/attribute/fire" },
            System.Array.ConvertAll(new[] { "imgDetailImg", "imgDetailFrame", "imgDetailStar", "imgDetailAttribute" }, n => Game.Get<Image>(n).sprite.name));
        Game.Run("call ScrBag.equip", "call ScrBag.select panel3/8", "click btnOpenDetail2");
        Assert.Equal("Dragon Blade", Game.Text("txtDetailName"));
    }

    [Fact]
    public void ClearSellsTheUnequippedOfAStar()
    {
        Bag();
        // Selling one star's unequipped units raises gold from 1000 to 1200 and closes up the
        // list; a second try has nothing left and fails.
        Game.Run("call ScrBag.ninja", "click sell1", "click btnSell1");
        Assert.Equal("Done", Game.Text("txtNotice"));
        Assert.False(Game.Active("panelSell"));
        Assert.Equal("1200", Game.Text("txtGold"));
        Assert.Equal(new[] { "Ken", "Aoi" }, new[] { Game.Text("panel2/2/txtName2"), Game.Text("panel2/4/txtName2") });
        Game.Run("click sell1", "click btnSell1");
        Assert.Equal("Sell Failed!", Game.Text("txtNotice"));
        // Selling equips adds 300 more, taking gold from 1200 to 1500, and cuts the list from 9 to
        // 7.
        Game.Run("call ScrBag.equip", "click sell2", "click btnSell3");
        Assert.Equal("1500", Game.Text("txtGold"));
        Assert.Equal(7, Game.Find("panel3").transform.childCount);
    }

    [Fact]
    public void ShopSellsWhatTheCharacterCanPay()
    {
        Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneShop", "click btnBuy");
        Assert.False(Game.Active("panelNotice"));
        Assert.Equal(5, Game.Find("panel").transform.childCount);
        Assert.Equal(new[] { "200", "Energy Potion" }, new[] { Game.Text("panel/1/txtPrice"), Game.Text("panel/1/txtName") });
        Assert.Equal("Images/icon/diamond", Game.Get<Image>("panel/2/imgPrice").sprite.name);
        // Item 1 costs 200 gold, so 1000 becomes 800 both on screen and in ScrMain.strGold; items
        // 4 and 3 cannot be paid.
        Game.Run("call ScrShop.select panel/1", "click btnBuy");
        Assert.Equal("Done", Game.Text("txtNotice"));
        Assert.Equal("800", Game.Text("txtGold"));
        Assert.Equal("800", ScrMain.strGold);
        Game.Run("call ScrShop.select panel/4", "click btnBuy");
        Assert.Equal("Not enough Gold/Diamond!", Game.Text("txtNotice"));
        Game.Run("call ScrShop.select panel/3", "click btnBuy");
        Assert.Equal("Not enough Gold/Diamond!", Game.Text("txtNotice"));
        // The bag procedure's second result set is read straight from the database, so the buy is
        // shown to be stored and not only displayed.
        DataTable items = Connect.Exec4("EXECUTE dbo.P4Bag").Tables[1];
        Assert.Equal("10", items.Rows[0]["Quantity"].ToString());
    }
}
