/*
 * Turns a scene name into objects for Runtime.Load, which calls Build through Runtime.BuildScene
 * before any Awake. A first pass over the layout's tokens creates each object under the innermost
 * open parenthesis, attaches a script whose class has the object's name, and sets string fields
 * written as field=value. A second pass fills each script's public GameObject and component fields
 * with the object of the same name, creating one under the script when the layout has none, so the
 * layout's scripts find those fields set when Awake runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

// The scenes, one layout line each: objects by name, `a(b c)` puts b and c inside a, `-a` starts inactive,
// `field=value` sets a setting of the script it stands in. An object named after a script carries it.
// Every public field of a script that the line does not name is made under the script's object.
public static class Scenes
{
    /// <summary>
    /// Layouts[scene] throws KeyNotFoundException for a name not listed here, so each scene a
    /// script asks Runtime to load needs an entry.
    /// </summary>
    public static readonly Dictionary<string, string> Layouts = new Dictionary<string, string>
    {
        ["SceneCheckUpdate"] = "ScrCheckUpdate(url=http://127.0.0.1:8080/ninja/ip2.html -panelNotice) AudioPlayerManager",
        ["SceneLogin"] = "ScrLogin(panelLogin(ipfUNameL ipfPassL tglRememberL btnLoginL btnRegisterL btnFogotL) -panelFogot(btnLoginF)"
            + " -panelRegister(ipfUNameR ipfPassR ipfPass2R btnRegisterR btnLoginR) -panelNotice(txtNotice))",
        ["SceneSelectSv"] = "ScrSelectSv(panelSv(drdServer btnSelect btnToChangePass)"
            + " -panelChangePass(ipfOldPass ipfNewPass ipfNewPass2 btnChangePass btnBack) -panelNotice(txtNotice))",
        ["SceneNewUser"] = "ScrNewUser(ipfName btnNewUser btnBack -panelNotice(txtNotice))",
        ["SceneMain"] = "ScrMain(ToScene Swiper -btnEnter1 -btnEnter2 -btnEnter3 -btnEnter4 -btnEnter5 -panelHouse2(btnClosePanel2)"
            + " -panelHouse3(btnClosePanel3) -panelHouse4(txtTimeEnergy) -panelHouse5(txtTimeBP) -panelNotice(txtNotice)"
            + " -panelTool -panelHideTool -panelActivity -panelHideActivity -panelEvent(txtNoticeEvent))",
        ["SceneHouse1"] = "ScrHouse1(btn1(img1) -btn2(img2) -btn3(img3) -btn4(img4))",
        ["SceneGallery"] = "ScrGallery(-btnNinja btnEquip panelNinja(panel(item(txtName))) -panelEquip(panel2(item2(txtName2))))",
        ["SceneSetting"] = "ScrSetting(Music1 Music2 ipfCode btnCode -panelNotice(txtNotice))",
        ["SceneInfo"] = "ScrInfo",
        ["SceneBag"] = "ScrBag(panelItem(panel1(rootItem1(-mark1 txtId1 txtInfo1 txtName1 txtQuantity1)))"
            + " -panelNinja(panel2(imgStar2(imgStar2Detail) rootItem2(-mark2 txtId2 txtInfo2 txtName2 txtQuantity2)))"
            + " -panelEquip(panel3(imgStar3(imgStar3Detail) rootItem3(-mark3 txtId3 txtInfo3 txtName3 txtQuantity3)))"
            + " -panelGem(panel4(rootItem4(-mark4 txtId4 txtInfo4 txtName4 txtQuantity4))) -panelRoot(bgReturn btnCloseReturn)"
            + " -panelReturnRoot(txtReturnName txtReturnQuantity imgReturn) -panelSell(txtSell btnSell1 btnSell2 btnSell3 btnSellClose)"
            + " -panelDetail(txtDetailName txtDetailLv txtDetailAtk txtDetailDef imgDetailImg imgDetailFrame imgDetailStar"
            + " imgDetailAttribute btnCloseDetail) -panelNotice(txtNotice))",
        ["SceneMail"] = "ScrMail(tabBattle(panelBattle(itemBattle(idBattle))) tabSystem(panelSystem(itemSystem(idSystem)))"
            + " tabChat(panelChat(itemChat(idChat idS1 nameS1 createdAt contentChat))) -panelDetail(btnShowMail btnShowDelete btnCloseDetail)"
            + " -panelMail(content btnSendMail btnCloseMail) -panelDelete(btnConfirm btnReject) -panelNotice(txtNotice))",
        ["SceneChat"] = "ScrChat(-btnSv btnGuild panelSv(scrollSv(txtSv)) -panelGuild(scrollGuild(txtGuild)))",
        ["SceneRelationship"] = "ScrRelationship(tabFriend(panelFriend(itemFriend(idFriend nameFriend lvFriend vipFriend rankFriend)))"
            + " tabRequest(panelRequest(itemRequest(idRequest nameRequest lvRequest vipRequest rankRequest)))"
            + " tabRival(panelRival(itemRival(idRival nameRival lvRival vipRival rankRival))) tabSearch(ipfSearch btnSearchEnter"
            + " panelSearch(itemSearch(idUserSearch nameSearch lvSearch vipSearch rankSearch)))"
            + " -panelDetail(btnShowMail btnShowUn btnCloseDetail) -panelMail(content btnSendMail btnCloseMail)"
            + " -panelUnFriend(btnUnFriend1 btnUnFriend2) -panelUnRival(btnUnRival1 btnUnRival2) -panelNotice(txtNotice))",
        ["SceneRank"] = "ScrRank(-btnRank btnPlunder panelRank("
            + "txtMyRank txtRank1 txtRank2 txtRank3 txtRank4 txtRank5 txtRank6 txtRank7 txtRank8 txtRank9 txtRank10)"
            + " -panelPlunder(txtMyRank2 txtRank12 txtRank22 txtRank32 txtRank42 txtRank52 txtRank62 txtRank72 txtRank82 txtRank92 txtRank102))",
        ["SceneShop"] = "ScrShop(panel(rootItem(-markShop txtId txtInfo txtName txtQuantity txtPrice imgPrice)) -panelNotice(txtNotice))",
    };

    public static void Build(string scene)
    {
        // made keeps creation order, which decides which same-named object a field receives and
        // the order in which scripts are wired.
        List<GameObject> made = new List<GameObject>();
        // open holds the chain of enclosing objects; its top is the parent of the next names and
        // the object whose script takes field=value settings.
        Stack<GameObject> open = new Stack<GameObject>();
        GameObject last = null;
        // Tokens are single parentheses or runs of other non-space characters: "ScrNewUser(ipfName
        // btnNewUser" gives ScrNewUser, (, ipfName, btnNewUser, and a value such as the url may
        // hold slashes, colons and dots but no spaces or parentheses.
        foreach (Match token in Regex.Matches(Layouts[scene], @"[()]|[^\s()]+"))
        {
            string word = token.Value;
            // "(" makes the object named just before it the parent of everything up to the
            // matching ")".
            if (word == "(") open.Push(last);
            else if (word == ")") open.Pop();
            else if (word.Contains('='))
            {
                // Split at the first = only, so the value may itself contain =.
                string[] pair = word.Split('=', 2);
                // The setting goes to the first script on the innermost open object, so
                // field=value must sit inside that object's parentheses, as url does in
                // ScrCheckUpdate(url=...). The value is set as a string, so the field must be a
                // public string field.
                MonoBehaviour script = open.Peek().GetComponent<MonoBehaviour>();
                script.GetType().GetField(pair[0]).SetValue(script, pair[1]);
            }
            else
            {
                // TrimStart drops the inactive marker, so -panelNotice makes an object named
                // panelNotice.
                last = new GameObject(word.TrimStart('-'));
                if (open.Count > 0) last.transform.SetParent(open.Peek().transform, false);
                if (word.StartsWith("-")) last.SetActive(false);
                // The class is looked up by its bare name in the assembly holding ScrMain; names
                // with no such class, such as panelNotice, give null and stay plain objects.
                Type type = typeof(ScrMain).Assembly.GetType(last.name);
                // GetComponent adds the script, as the new object has none yet.
                if (type != null && type.IsSubclassOf(typeof(MonoBehaviour))) last.GetComponent(type);
                made.Add(last);
            }
        }
        // A snapshot: objects created in this pass are not scanned, so scripts that GetComponent
        // attaches to them get no fields filled.
        foreach (GameObject go in made.ToArray())
        {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Strings, numbers and other field types are left alone, which keeps the url
                    // set in the first pass.
                    if (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) continue;
                    // The first object in layout order with the field's exact name, wherever it
                    // sits, so a field can point at an object outside its script's own
                    // parentheses.
                    GameObject target = made.Find(o => o.name == field.Name);
                    if (target == null)
                    {
                        // Created active and at the origin under the script's object, so a field
                        // the layout omits still gets an object.
                        target = new GameObject(field.Name);
                        target.transform.SetParent(script.transform, false);
                        made.Add(target);
                    }
                    // A component field gets the target's component of that type, added if
                    // missing: a Text field txtNotice receives the Text on the object txtNotice.
                    field.SetValue(script, field.FieldType == typeof(GameObject) ? target : target.GetComponent(field.FieldType));
                }
            }
        }
    }
}
