using System.Data;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests
{
    static string Text(string path) { return Game.Get<Text>(path).text; }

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
        Assert.Equal(new[] { "3", "Gift Box", "2" }, new[] { Text("panel1/3/txtId1"), Text("panel1/3/txtName1"), Text("panel1/3/txtQuantity1") });
        Assert.Equal("Images/item/3", panel1.GetChild(3).GetComponent<Image>().sprite.name);
        Assert.Equal(300f, panel1.GetChild(3).position.x);
        Assert.Equal("1000", Text("txtGold"));
        Assert.Equal("1000", ScrMain.strGold);

        Game.Run("call ScrBag.ninja");
        Transform panel2 = Game.Find("panel2").transform;
        Assert.Equal(10, panel2.childCount);
        Assert.Equal("Images/star/1", Game.Get<Image>("panel2/0/imgStar2Detail").sprite.name);
        Assert.Equal("Images/star/2", Game.Get<Image>("panel2/5/imgStar2Detail").sprite.name);
        Assert.Equal(new[] { "Aoi", "1", "Kai", "0" },
            new[] { Text("panel2/6/txtName2"), Text("panel2/6/txtQuantity2"), Text("panel2/7/txtName2"), Text("panel2/7/txtQuantity2") });
        Assert.Equal(-155f, panel2.GetChild(5).position.y);
        Game.Run("call ScrBag.equip");
        Assert.Equal(10 - 1, Game.Find("panel3").transform.childCount);
        Game.Run("call ScrBag.gem");
        Assert.Equal(new[] { "Ruby", "4", "Sapphire" }, new[] { Text("panel4/1/txtName4"), Text("panel4/1/txtQuantity4"), Text("panel4/2/txtName4") });
    }

    [Fact]
    public void UseChecksTheQuantityAndOpensBoxes()
    {
        Bag();
        Game.Run("call ScrBag.select panel1/1", "type ipfQuantity 99", "call ScrBag.maxQuantity");
        Assert.True(Game.Active("panel1/1/mark1"));
        Assert.Equal("Restores 10 energy", Text("txtInfoShow"));
        Assert.Equal("5", Game.Get<InputField>("ipfQuantity").text);
        Game.Run("type ipfQuantity x", "click btnUse");
        Assert.Equal("Use Failed!", Text("txtNotice"));
        Game.Run("type ipfQuantity 6", "click btnUse");
        Assert.Equal("Use Failed!", Text("txtNotice"));
        Game.Run("type ipfQuantity 2", "click btnUse");
        Assert.Equal("Done", Text("txtNotice"));
        Assert.Equal("3", Text("panel1/1/txtQuantity1"));

        Game.Run("call ScrBag.select panel1/3", "click btnUse");
        Assert.True(Game.Active("panelRoot/2"));
        Assert.False(Game.Active("panelRoot/3"));
        Assert.Equal(new[] { "Energy Potion", "X2" }, new[] { Text("panelRoot/2/txtReturnName"), Text("panelRoot/2/txtReturnQuantity") });
        Game.Run("call ScrBag.closeReturn");
        Assert.Equal("Exp Scroll", Text("panelRoot/2/txtReturnName"));
        Assert.True(Game.Active("panelRoot/2"));
        Game.Run("call ScrBag.closeReturn");
        Assert.False(Game.Active("panelRoot"));
        Assert.Equal(new[] { "5", "4", "1" }, new[] { Text("panel1/1/txtQuantity1"), Text("panel1/2/txtQuantity1"), Text("panel1/3/txtQuantity1") });
    }

    [Fact]
    public void DetailShowsTheSelectedNinjaOrEquip()
    {
        Bag();
        Game.Run("click btnOpenDetail1");
        Assert.False(Game.Active("panelDetail"));
        Game.Run("call ScrBag.ninja", "call ScrBag.select panel2/2", "click btnOpenDetail1");
        Assert.True(Game.Active("panelDetail"));
        Assert.Equal(new[] { "Ken", "Lv.1", "12", "8" }, new[] { Text("txtDetailName"), Text("txtDetailLv"), Text("txtDetailAtk"), Text("txtDetailDef") });
        Assert.Equal(new[] { "Images/ninja/head/70", "Images/frame/1", "Images/star/1", "Images/attribute/fire" },
            System.Array.ConvertAll(new[] { "imgDetailImg", "imgDetailFrame", "imgDetailStar", "imgDetailAttribute" }, n => Game.Get<Image>(n).sprite.name));
        Game.Run("call ScrBag.equip", "call ScrBag.select panel3/8", "click btnOpenDetail2");
        Assert.Equal("Dragon Blade", Text("txtDetailName"));
    }

    [Fact]
    public void ClearSellsTheUnequippedOfAStar()
    {
        Bag();
        Game.Run("call ScrBag.ninja", "click sell1", "click btnSell1");
        Assert.Equal("Done", Text("txtNotice"));
        Assert.False(Game.Active("panelSell"));
        Assert.Equal("1200", Text("txtGold"));
        Assert.Equal(new[] { "Ken", "Aoi" }, new[] { Text("panel2/2/txtName2"), Text("panel2/4/txtName2") });
        Game.Run("click sell1", "click btnSell1");
        Assert.Equal("Sell Failed!", Text("txtNotice"));
        Game.Run("call ScrBag.equip", "click sell2", "click btnSell3");
        Assert.Equal("1500", Text("txtGold"));
        Assert.Equal(7, Game.Find("panel3").transform.childCount);
    }

    [Fact]
    public void ShopSellsWhatTheCharacterCanPay()
    {
        Game.NewCharacter();
        Game.Run("call ToScene.LoadScene SceneShop", "click btnBuy");
        Assert.False(Game.Active("panelNotice"));
        Assert.Equal(5, Game.Find("panel").transform.childCount);
        Assert.Equal(new[] { "200", "Energy Potion" }, new[] { Text("panel/1/txtPrice"), Text("panel/1/txtName") });
        Assert.Equal("Images/icon/diamond", Game.Get<Image>("panel/2/imgPrice").sprite.name);
        Game.Run("call ScrShop.select panel/1", "click btnBuy");
        Assert.Equal("Done", Text("txtNotice"));
        Assert.Equal("800", Text("txtGold"));
        Assert.Equal("800", ScrMain.strGold);
        Game.Run("call ScrShop.select panel/4", "click btnBuy");
        Assert.Equal("Not enough Gold/Diamond!", Text("txtNotice"));
        Game.Run("call ScrShop.select panel/3", "click btnBuy");
        Assert.Equal("Not enough Gold/Diamond!", Text("txtNotice"));
        DataTable items = Connect.Exec4("EXECUTE dbo.P4Bag").Tables[1];
        Assert.Equal("10", items.Rows[0]["Quantity"].ToString());
    }
}
