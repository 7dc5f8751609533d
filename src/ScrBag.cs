/*
 * Builds and drives a four-tab inventory screen for items, ninjas, equipment and gems from one
 * stored-procedure result kept in static tables. getData refreshes those tables and the currency
 * texts, and marks every tab stale. Each tab method shows its panel and clears the selection; only
 * when its tab is stale does it destroy its old grid and lay out clones of a hidden template, row
 * by row. select records the id that use and detail send to the server. On success, use and sell
 * refetch through getData and reopen the tab they affect; the other tabs rebuild when next opened.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScrBag : MonoBehaviour
{
    public GameObject imgStar2, imgStar3, btnItem, btnNinja, btnEquip, btnGem, panelItem, panelNinja, panelEquip, panelGem, rootItem1, rootItem2, rootItem3, rootItem4, panelReturnRoot, btnCloseReturn, panelDetail, panelSell, panelNotice;
    public Transform panel1, panel2, panel3, panel4, panelRoot;
    public Image imgStar2Detail, imgStar3Detail, imgReturn, imgDetailImg, imgDetailFrame, imgDetailAttribute, imgDetailStar;
    public Text txtGold, txtDiamond, txtId1, txtName1, txtInfo1, txtQuantity1, txtId2, txtName2, txtInfo2, txtQuantity2, txtId3, txtName3, txtInfo3, txtQuantity3, txtId4, txtName4, txtInfo4, txtQuantity4, txtInfoShow, txtNotice, txtReturnName, txtReturnQuantity, txtDetailName, txtDetailLv, txtDetailAtk, txtDetailDef, txtSell;
    public Button btnUse, btnOpenDetail1, btnOpenDetail2, btnCloseDetail, sell1, sell2, btnSellClose, btnSell1, btnSell2, btnSell3;
    public InputField ipfQuantity;
    /// <summary>
    /// Static, so the fetched tables outlive this component and are shared by every ScrBag
    /// instance; getData replaces them only when the query returns a DataSet.
    /// </summary>
    private static DataSet ds;
    private static DataTable dtInfo, dtItem, dtNinja, dtEquip, dtGem;
    /// <summary>
    /// The grid entry currently highlighted. Its child 0 is the highlight that select turns on and
    /// the tab methods turn off.
    /// </summary>
    private GameObject selectItem;
    /// <summary>
    /// Starts true, unlike the other three flags, so the gem tab builds once on first opening even
    /// if getData got nothing; it then lays out whatever dtGem holds, or an empty panel when dtGem
    /// is null.
    /// </summary>
    private bool needReload4 = true;
    private bool needReload1, needReload2, needReload3;
    /// <summary>
    /// "0" means nothing is selected. use and detail do nothing while it holds this value, and
    /// every tab switch resets it.
    /// </summary>
    private string itemId = "0";
    /// <summary>
    /// Layout cursor shared by all four grid builders: x0,y0 is the template's position and x,y is
    /// the next slot. Each builder resets them before laying out.
    /// </summary>
    private float x0, y0, x, y;
    private byte typeSell;
    void Start()
    {
        // getData must run first, because it sets needReload1; without it, item() shows the panel
        // but builds no grid.
        getData();
        item();
        btnUse.onClick.AddListener(() => { use(); });
        btnOpenDetail1.onClick.AddListener(() => { detail(1); });
        btnOpenDetail2.onClick.AddListener(() => { detail(2); });
        btnCloseDetail.onClick.AddListener(() => { panelDetail.SetActive(false); });
        sell1.onClick.AddListener(() => { txtSell.text = "Clear all ninja?"; typeSell = 1; panelSell.SetActive(true); });
        sell2.onClick.AddListener(() => { txtSell.text = "Clear all equip?"; typeSell = 2; panelSell.SetActive(true); });
        // The three confirm buttons pass 1, 2 or 3 as @Star, while the category comes from
        // typeSell as set by the prompt.
        btnSell1.onClick.AddListener(() => { sell(1); panelSell.SetActive(false); });
        btnSell2.onClick.AddListener(() => { sell(2); panelSell.SetActive(false); });
        btnSell3.onClick.AddListener(() => { sell(3); panelSell.SetActive(false); });
        btnSellClose.onClick.AddListener(() => { panelSell.SetActive(false); });
    }
    private void getData()
    {
        // The result is read by position: table 0 holds the info row, and tables 1 to 4 hold the
        // item, ninja, equip and gem lists.
        ds = ConnectSv.Connect.Exec4("EXECUTE dbo.P4Bag");
        if (ds != null)
        {
            dtInfo = ds.Tables[0];
            dtItem = ds.Tables[1];
            dtNinja = ds.Tables[2];
            dtEquip = ds.Tables[3];
            dtGem = ds.Tables[4];
            // Requires at least one info row, since Rows[0] is read directly.
            txtGold.text = dtInfo.Rows[0]["Gold"].ToString();
            txtDiamond.text = dtInfo.Rows[0]["Diamond"].ToString();
            ScrMain.strGold = dtInfo.Rows[0]["Gold"].ToString();
            ScrMain.strDiamond = dtInfo.Rows[0]["Diamond"].ToString();
            ScrMain.strEnergy = dtInfo.Rows[0]["Energy"].ToString();
            ScrMain.strBP = dtInfo.Rows[0]["BP"].ToString();
            ScrMain.strSvTime = dtInfo.Rows[0]["SvTime"].ToString();
            // The same values are copied into ScrMain's static strings, and its reload flag is
            // raised along with this screen's four flags.
            ScrMain.needReload = true;
            // All four tabs go stale together, so each one rebuilds from the new tables the next
            // time it is shown.
            needReload1 = true;
            needReload2 = true;
            needReload3 = true;
            needReload4 = true;
        }
    }
    public void item()
    {
        btnItem.SetActive(false);
        btnNinja.SetActive(true);
        btnEquip.SetActive(true);
        btnGem.SetActive(true);
        panelItem.SetActive(true);
        panelNinja.SetActive(false);
        panelEquip.SetActive(false);
        panelGem.SetActive(false);
        panelDetail.SetActive(false);
        if (selectItem != null)
        {
            // Child 0 of an entry is its highlight; it is switched off before the selection is
            // dropped.
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
            selectItem = null;
        }
        itemId = "0";
        // With no pending reload, the existing grid is kept as is, so switching back to a tab does
        // no rebuilding.
        if (!needReload1)
        {
            return;
        }
        needReload1 = false;
        // Starts at 1, so the first child survives. Destroy takes effect at the end of the frame,
        // so childCount does not shrink while this loop runs.
        for (int i = 1; i < panel1.childCount; i++)
        {
            Destroy(panel1.GetChild(i).gameObject);
        }
        // The template is activated so that its clones are created active, and it is hidden again
        // after the loop.
        rootItem1.SetActive(true);
        x0 = rootItem1.transform.position.x;
        y0 = rootItem1.transform.position.y;
        x = x0;
        y = y0;
        if (dtItem != null)
        {
            int increaseX = 1;
            GameObject addItem;
            Sprite sprt;
            foreach (DataRow row in dtItem.Rows)
            {
                // The texts are filled before cloning. Instantiate copies rootItem1 as it stands,
                // so the copy carries whatever these texts hold when they sit inside the template.
                txtId1.text = row["Item"].ToString();
                txtName1.text = row["Name"].ToString();
                txtInfo1.text = row["Info"].ToString();
                txtQuantity1.text = row["Quantity"].ToString();
                addItem = Instantiate(rootItem1);
                // With worldPositionStays false the clone is parented without keeping its old
                // world position; the next line then places it explicitly.
                addItem.transform.SetParent(panel1.transform, false);
                addItem.transform.position = new Vector2(x, y);
                sprt = Resources.Load<Sprite>("Images/" + row["Img"].ToString());
                addItem.GetComponent<Image>().sprite = sprt;
                // Four entries per row, 150 apart, and rows 190 apart. Entries 1 to 4 go at x0,
                // x0+150, x0+300 and x0+450; after the fourth the cursor wraps, so entry 5 lands
                // at (x0, y0-190).
                if (increaseX % 4 == 0)
                {
                    x = x0;
                    y -= 190;
                }
                else
                {
                    x += 150;
                }
                increaseX++;
            }
        }
        rootItem1.SetActive(false);
        // The height covers the rows used plus 200. Five entries leave y at y0-190, giving 390;
        // exactly four also give 390 because the cursor wraps after the fourth; an empty table
        // gives 200.
        panel1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y + 200);
    }
    public void ninja()
    {
        btnItem.SetActive(true);
        btnNinja.SetActive(false);
        btnEquip.SetActive(true);
        btnGem.SetActive(true);
        panelItem.SetActive(false);
        panelNinja.SetActive(true);
        panelEquip.SetActive(false);
        panelGem.SetActive(false);
        panelDetail.SetActive(false);
        if (selectItem != null)
        {
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
            selectItem = null;
        }
        itemId = "0";
        if (!needReload2)
        {
            return;
        }
        needReload2 = false;
        // Starts at 2, so the first two children of the panel are kept.
        for (int i = 2; i < panel2.childCount; i++)
        {
            Destroy(panel2.GetChild(i).gameObject);
        }
        rootItem2.SetActive(true);
        // The star header template is shown for the first group; it is hidden again below if the
        // table has no rows.
        imgStar2.SetActive(true);
        x0 = rootItem2.transform.position.x;
        y0 = rootItem2.transform.position.y;
        x = x0;
        y = y0;
        if (dtNinja != null)
        {
            int increaseX = 1;
            byte star = 0, star0 = 0;
            GameObject addItem;
            Sprite sprt;
            foreach (DataRow row in dtNinja.Rows)
            {
                // A header is placed only when Star differs from the previous row, so each star
                // group is contiguous only if the rows arrive in Star order. byte.Parse throws on
                // text that is not a number from 0 to 255.
                star = byte.Parse(row["Star"].ToString());
                // star0 is 0 before the first row, so the first group reuses the existing header
                // and only sets its star image. A row whose Star is 0 also leaves star0 at 0.
                if (star0 == 0)
                {
                    sprt = Resources.Load<Sprite>("Images/star/" + star.ToString());
                    imgStar2Detail.sprite = sprt;
                }
                // On a new star, a header clone goes 155 below the current row and the first entry
                // of the group another 105 below it, 260 in total. increaseX is reset to 1 and
                // then incremented to 2, so the next entry of the same star moves right.
                if (star != star0 && star0 != 0)
                {
                    x = x0;
                    y -= 155;
                    increaseX = 1;
                    addItem = Instantiate(imgStar2);
                    sprt = Resources.Load<Sprite>("Images/star/" + star.ToString());
                    addItem.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sprt;
                    addItem.transform.SetParent(panel2.transform, false);
                    addItem.transform.position = new Vector2(x, y);
                    y -= 105;
                }
                else
                {
                    // increaseX holds the slot of this entry: slots 2 to 4 step right by 150, and
                    // slot 5 wraps to a new row 190 lower and counts as slot 1 again. This gives
                    // four entries per row.
                    if (increaseX == 2 || increaseX == 3 || increaseX == 4)
                    {
                        x += 150;
                    }
                    if (increaseX == 5)
                    {
                        x = x0;
                        y -= 190;
                        increaseX = 1;
                    }
                }
                increaseX++;
                star0 = star;
                txtId2.text = row["Id"].ToString();
                txtName2.text = row["Name"].ToString();
                txtInfo2.text = row["Info"].ToString();
                // Shows "0" when IsEquip reads "true" and "1" otherwise; maxQuantity later caps
                // the typed amount at this text.
                txtQuantity2.text = row["IsEquip"].ToString() == "true" ? "0" : "1";
                addItem = Instantiate(rootItem2);
                addItem.transform.SetParent(panel2.transform, false);
                addItem.transform.position = new Vector2(x, y);
                sprt = Resources.Load<Sprite>("Images/" + row["Img"].ToString());
                addItem.GetComponent<Image>().sprite = sprt;
            }
            // increaseX is incremented on every pass, so it is still 1 only when the table had no
            // rows.
            if (increaseX == 1)
            {
                imgStar2.SetActive(false);
            }
        }
        rootItem2.SetActive(false);
        // Same height rule as the item grid but with 300 of padding, because the header rows add
        // to the space used.
        panel2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y + 300);
    }
    /// <summary>
    /// Lays out the same way as ninja(), using dtEquip, panel3 and imgStar3 as the star header.
    /// </summary>
    public void equip()
    {
        btnItem.SetActive(true);
        btnNinja.SetActive(true);
        btnEquip.SetActive(false);
        btnGem.SetActive(true);
        panelItem.SetActive(false);
        panelNinja.SetActive(false);
        panelEquip.SetActive(true);
        panelGem.SetActive(false);
        panelDetail.SetActive(false);
        if (selectItem != null)
        {
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
            selectItem = null;
        }
        itemId = "0";
        if (!needReload3)
        {
            return;
        }
        needReload3 = false;
        for (int i = 2; i < panel3.childCount; i++)
        {
            Destroy(panel3.GetChild(i).gameObject);
        }
        rootItem3.SetActive(true);
        imgStar3.SetActive(true);
        x0 = rootItem3.transform.position.x;
        y0 = rootItem3.transform.position.y;
        x = x0;
        y = y0;
        if (dtEquip != null)
        {
            int increaseX = 1;
            byte star = 0, star0 = 0;
            GameObject addItem;
            Sprite sprt;
            foreach (DataRow row in dtEquip.Rows)
            {
                star = byte.Parse(row["Star"].ToString());
                if (star0 == 0)
                {
                    sprt = Resources.Load<Sprite>("Images/star/" + star.ToString());
                    imgStar3Detail.sprite = sprt;
                }
                if (star != star0 && star0 != 0)
                {
                    x = x0;
                    y -= 155;
                    increaseX = 1;
                    addItem = Instantiate(imgStar3);
                    sprt = Resources.Load<Sprite>("Images/star/" + star.ToString());
                    addItem.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sprt;
                    addItem.transform.SetParent(panel3.transform, false);
                    addItem.transform.position = new Vector2(x, y);
                    y -= 105;
                }
                else
                {
                    if (increaseX == 2 || increaseX == 3 || increaseX == 4)
                    {
                        x += 150;
                    }
                    if (increaseX == 5)
                    {
                        x = x0;
                        y -= 190;
                        increaseX = 1;
                    }
                }
                increaseX++;
                star0 = star;
                txtId3.text = row["Id"].ToString();
                txtName3.text = row["Name"].ToString();
                txtInfo3.text = row["Info"].ToString();
                txtQuantity3.text = row["IsEquip"].ToString() == "true" ? "0" : "1";
                addItem = Instantiate(rootItem3);
                addItem.transform.SetParent(panel3.transform, false);
                addItem.transform.position = new Vector2(x, y);
                sprt = Resources.Load<Sprite>("Images/" + row["Img"].ToString());
                addItem.GetComponent<Image>().sprite = sprt;
            }
            if (increaseX == 1)
            {
                imgStar3.SetActive(false);
            }
        }
        rootItem3.SetActive(false);
        panel3.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y + 300);
    }
    /// <summary>
    /// Lays out the same way as item(), using dtGem, panel4 and the Gem column as the id.
    /// </summary>
    public void gem()
    {
        btnItem.SetActive(true);
        btnNinja.SetActive(true);
        btnEquip.SetActive(true);
        btnGem.SetActive(false);
        panelItem.SetActive(false);
        panelNinja.SetActive(false);
        panelEquip.SetActive(false);
        panelGem.SetActive(true);
        panelDetail.SetActive(false);
        if (selectItem != null)
        {
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
            selectItem = null;
        }
        itemId = "0";
        if (!needReload4)
        {
            return;
        }
        needReload4 = false;
        for (int i = 1; i < panel4.childCount; i++)
        {
            Destroy(panel4.GetChild(i).gameObject);
        }
        rootItem4.SetActive(true);
        x0 = rootItem4.transform.position.x;
        y0 = rootItem4.transform.position.y;
        x = x0;
        y = y0;
        if (dtGem != null)
        {
            int increaseX = 1;
            GameObject addItem;
            Sprite sprt;
            foreach (DataRow row in dtGem.Rows)
            {
                txtId4.text = row["Gem"].ToString();
                txtName4.text = row["Name"].ToString();
                txtInfo4.text = row["Info"].ToString();
                txtQuantity4.text = row["Quantity"].ToString();
                addItem = Instantiate(rootItem4);
                addItem.transform.SetParent(panel4.transform, false);
                addItem.transform.position = new Vector2(x, y);
                sprt = Resources.Load<Sprite>("Images/" + row["Img"].ToString());
                addItem.GetComponent<Image>().sprite = sprt;
                if (increaseX % 4 == 0)
                {
                    x = x0;
                    y -= 190;
                }
                else
                {
                    x += 150;
                }
                increaseX++;
            }
        }
        rootItem4.SetActive(false);
        panel4.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y + 200);
    }
    public void select(GameObject item)
    {
        // Clicking the entry that is already selected returns early and keeps the typed quantity.
        if (selectItem == item)
        {
            return;
        }
        if (selectItem != null)
        {
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
        }
        item.transform.GetChild(0).gameObject.SetActive(true);
        selectItem = item;
        // Entries are read by child index: 1 holds the id text and 2 the info text, and
        // maxQuantity reads the quantity from child 4.
        itemId = item.transform.GetChild(1).gameObject.GetComponent<Text>().text;
        txtInfoShow.text = item.transform.GetChild(2).gameObject.GetComponent<Text>().text;
        ipfQuantity.text = "1";
    }
    public void maxQuantity()
    {
        if (selectItem != null)
        {
            string quantity = selectItem.transform.GetChild(4).gameObject.GetComponent<Text>().text;
            int typed;
            // Only lowers the input, never raises it: with quantity 3 and 10 typed, the field
            // becomes 3. Input that is not a number is left unchanged, and int.Parse throws if the
            // entry's quantity text is not numeric.
            if (int.TryParse(ipfQuantity.text, out typed) && int.Parse(quantity) < typed)
            {
                ipfQuantity.text = quantity;
            }
        }
    }
    public void closeReturn()
    {
        // Reward popups sit from child 2 onward, and closeReturn drops the front one. Because
        // Destroy is deferred, index 3 is still the next popup, and it is revealed; when this was
        // the last one, the whole root is hidden.
        if (panelRoot.childCount > 3)
        {
            Destroy(panelRoot.GetChild(2).gameObject);
            panelRoot.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            Destroy(panelRoot.GetChild(2).gameObject);
            panelRoot.gameObject.SetActive(false);
        }
    }
    private void use()
    {
        if (itemId != "0")
        {
            int useQuantity;
            // Text that is not a number fails before any server call is made.
            if (!int.TryParse(ipfQuantity.text, out useQuantity))
            {
                StartCoroutine(notice("Use Failed!"));
                return;
            }
            DataTable dt = ConnectSv.Connect.Exec3("EXECUTE dbo.P3UseItem @Item = " + itemId + ", @Quantity = " + useQuantity.ToString() + ",");
            if (dt == null)
            {
                StartCoroutine(notice("Use Failed!"));
                return;
            }
            // Result "0" means failure and "1" means plain success; a failure returns without
            // refetching.
            string result = dt.Rows[0]["Result"].ToString();
            if (result == "0")
            {
                StartCoroutine(notice("Use Failed!"));
                return;
            }
            else if (result == "1")
            {
                StartCoroutine(notice("Done"));
            }
            else
            {
                // Any other result means each row describes a reward. The shared popup template is
                // filled from the row and a copy is appended to panelRoot.
                foreach (DataRow row in dt.Rows)
                {
                    txtReturnName.text = row["Name"].ToString();
                    txtReturnQuantity.text = "X" + row["Quantity"].ToString();
                    Sprite sprt = Resources.Load<Sprite>("Images/" + row["Img"].ToString());
                    imgReturn.sprite = sprt;
                    Instantiate(panelReturnRoot).transform.SetParent(panelRoot.transform, false);
                }
                // Only the popup at index 2 is made visible; closeReturn then reveals the rest one
                // at a time.
                panelRoot.GetChild(2).gameObject.SetActive(true);
                panelRoot.gameObject.SetActive(true);
            }
            ipfQuantity.text = "1";
            // Refetches and then rebuilds the item tab. getData also marks the other tabs stale,
            // so they rebuild when next opened.
            getData();
            item();
        }
    }
    private void detail(byte type)
    {
        if (itemId != "0")
        {
            // The type is 1 or 2, depending on which open button was pressed. A null row leaves
            // the panel closed.
            DataRow dr = ConnectSv.Connect.Exec2("EXECUTE dbo.P2Detail @Detail = " + itemId + ", @Type = " + type.ToString() + ",");
            if (dr != null)
            {
                txtDetailName.text = dr["Name"].ToString();
                txtDetailLv.text = "Lv." + dr["Lv"].ToString();
                txtDetailAtk.text = dr["Atk"].ToString();
                txtDetailDef.text = dr["Def"].ToString();
                Sprite sprt = Resources.Load<Sprite>("Images/" + dr["Img"].ToString());
                imgDetailImg.sprite = sprt;
                // Frame and star images both come from the Star value; a missing resource leaves a
                // null sprite.
                sprt = Resources.Load<Sprite>("Images/frame/" + dr["Star"].ToString());
                imgDetailFrame.sprite = sprt;
                sprt = Resources.Load<Sprite>("Images/star/" + dr["Star"].ToString());
                imgDetailStar.sprite = sprt;
                sprt = Resources.Load<Sprite>("Images/attribute/" + dr["Attribute"].ToString());
                imgDetailAttribute.sprite = sprt;
                panelDetail.SetActive(true);
            }
        }
    }
    private void sell(byte star)
    {
        // Success is the exact string "1"; any other return value shows the failure notice.
        if (ConnectSv.Connect.Exec1("EXECUTE dbo.P1Clear @Star = " + star.ToString() + ", @Type = " + typeSell.ToString() + ",") == "1")
        {
            StartCoroutine(notice("Done"));
            getData();
            // Rebuilds the tab matching the category that was sold, since getData has just marked
            // it stale.
            if (typeSell == 1)
            {
                ninja();
            }
            else
            {
                equip();
            }
        }
        else
        {
            StartCoroutine(notice("Sell Failed!"));
        }
    }
    /// <summary>
    /// Shows the message for one second and then hides the panel.
    /// </summary>
    private IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }
}
