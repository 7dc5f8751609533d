/*
 * Shop screen that lays out items in a grid of four per row and buys the selected item. The item
 * table is fetched once and kept in a static field, so later openings reuse it without querying
 * again. Each item is shown by filling the template's texts and price icon, cloning it and then
 * setting the clone's own sprite. select reads the id and info back from the clone's children, and
 * buy sends that id and copies the returned balances into ScrMain's static fields.
 */
using System.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrShop : MonoBehaviour {
    public Transform panel;
    public GameObject rootItem;

    public GameObject panelNotice;

    public Text txtId;
    public Text txtName;
    public Text txtInfo;
    public Text txtQuantity;
    public Text txtPrice;
    public Text txtGold;
    public Text txtDiamond;
    public Text txtInfoShow;

    public Text txtNotice;

    public Image imgPrice;

    public Button btnBuy;

    private string itemId = "0";
    /// <summary>
    /// Static, so the table outlives this component and the query runs only while it is still null.
    /// </summary>
    private static DataTable dtItem;
    private float x0;
    private float y0;
    private float x;
    private float y;
    private GameObject selectItem = null;

    void Start()
    {
        item();
        btnBuy.onClick.AddListener(delegate { buy(); });
    }

    private void item()
    {
        if (dtItem == null) dtItem = ConnectSv.Connect.Exec3("EXECUTE dbo.P3Shop");
        txtGold.text = ScrMain.strGold;
        txtDiamond.text = ScrMain.strDiamond;
        // Keeps child 0 and removes earlier clones, assuming the template is the first child.
        for (int i = 1; i < panel.childCount; i++)
        {
            GameObject.Destroy(panel.GetChild(i).gameObject);
        }
        rootItem.SetActive(true);
        x0 = rootItem.transform.position.x;
        y0 = rootItem.transform.position.y;
        x = x0;
        y = y0;
        if (dtItem != null)
        {
            int count = 1;
            foreach (DataRow data in dtItem.Rows)
            {
                txtId.text = data["Id"].ToString();
                txtName.text = data["Name"].ToString();
                txtInfo.text = data["Info"].ToString();
                txtQuantity.text = data["Quantity"].ToString();
                txtPrice.text = data["Price"].ToString();

                // Sprites are loaded from Resources/Images by name, and Resources.Load returns
                // null when no sprite has that name.
                Sprite sprPrice = Resources.Load<Sprite>("Images/" + data["ImgPrice"].ToString());
                imgPrice.sprite = sprPrice;

                GameObject instance = Instantiate(rootItem);
                instance.transform.SetParent(panel.transform, false);
                instance.transform.position = new Vector2(x, y);

                Sprite sprItem = Resources.Load<Sprite>("Images/" + data["Img"].ToString());
                instance.GetComponent<Image>().sprite = sprItem;

                // Items 1 to 3 of a row move right by 150, and the 4th resets x and moves down
                // 190. For example, after 5 items x is x0 + 150 and y is y0 - 190, so the height
                // is 190 + 200 = 390.
                if (count % 4 == 0)
                {
                    x = x0;
                    y -= 190;
                }
                else x += 150;
                count += 1;
            }
        }
        rootItem.SetActive(false);
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y + 200);
    }

    /// <summary>
    /// Child 0 of an item is its highlight, child 1 holds the id text and child 2 the info text;
    /// the previous item's highlight is turned off first.
    /// </summary>
    public void select(GameObject item)
    {
        if (selectItem != null)
        {
            selectItem.transform.GetChild(0).gameObject.SetActive(false);
        }
        selectItem = item;
        item.transform.GetChild(0).gameObject.SetActive(true);
        itemId = item.transform.GetChild(1).gameObject.GetComponent<Text>().text;
        txtInfoShow.text = item.transform.GetChild(2).gameObject.GetComponent<Text>().text;
    }

    private void buy()
    {
        // "0" means nothing has been selected yet.
        if (itemId == "0") return;
        DataRow dr = ConnectSv.Connect.Exec2("EXECUTE dbo.P2BuyItem @Buy = " + itemId + ",");
        if (dr != null)
        {
            // Result "0" is a failure and "2" means not enough funds; any other value updates the
            // balances, and a null row shows no message.
            if (dr["Result"].ToString() == "0")
            {
                StartCoroutine(notice("Buy Failed!"));
                return;
            }
            else if (dr["Result"].ToString() == "2")
            {
                StartCoroutine(notice("Not enough Gold/Diamond!"));
                return;
            }
            txtGold.text = dr["Gold"].ToString();
            txtDiamond.text = dr["Diamond"].ToString();
            ScrMain.strGold = dr["Gold"].ToString();
            ScrMain.strDiamond = dr["Diamond"].ToString();
            ScrMain.strSvTime = dr["SvTime"].ToString();
            // Marks ScrMain for reload so the changed balances are picked up there.
            ScrMain.needReload = true;
            StartCoroutine(notice("Done"));
        }
    }

    private IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }
}
