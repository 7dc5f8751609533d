/*
 * Drives a relationship screen with four tabs (friends, incoming requests, rivals and search),
 * where each list is built by cloning a template row once per database row. Start loads the three
 * relationship tables in one stored-procedure call, builds the friend list and wires the buttons.
 * A tab method rebuilds its list only when its needReload flag is set, and every successful
 * getData sets all three flags, so add, reply and remove actions show up the next time a tab is
 * opened. Row buttons call the public handlers, which store the target user's id in s2 and,
 * through setItem, the row object itemRe that later actions destroy.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrRelationship : MonoBehaviour
{
    public Button btnSearchEnter;
    public Button btnCloseDetail;
    public Button btnShowMail;
    public Button btnSendMail;
    public Button btnCloseMail;
    public Button btnShowUn;
    public Button btnUnFriend1;
    public Button btnUnFriend2;
    public Button btnUnRival1;
    public Button btnUnRival2;

    public GameObject btnFriend;
    public GameObject btnRequest;
    public GameObject btnRival;
    public GameObject btnSearch;

    public GameObject tabFriend;
    public GameObject tabRequest;
    public GameObject tabRival;
    public GameObject tabSearch;

    public GameObject itemFriend;
    public GameObject itemRequest;
    public GameObject itemRival;
    public GameObject itemSearch;

    public GameObject panelDetail;
    public GameObject panelUnFriend;
    public GameObject panelUnRival;
    public GameObject panelNotice;
    public GameObject panelMail;

    /// <summary>
    /// Row object recorded by setItem and destroyed after add, reply, unfriend or unrival, so
    /// setItem has to run first for the right row to disappear.
    /// </summary>
    private GameObject itemRe;
    /// <summary>
    /// Id of the user being acted on, written by the add, request, showDetail and showMail handlers
    /// and read later by sendMail, unFriend and unRival.
    /// </summary>
    private string s2 = "0";

    public InputField ipfSearch;
    public InputField content;
    public Transform panelFriend;
    public Transform panelRequest;
    public Transform panelRival;
    public Transform panelSearch;
    public Text nameFriend;
    public Text lvFriend;
    public Text vipFriend;
    public Text rankFriend;
    public Text idFriend;
    public Text nameRequest;
    public Text lvRequest;
    public Text vipRequest;
    public Text rankRequest;
    public Text idRequest;
    public Text nameRival;
    public Text lvRival;
    public Text vipRival;
    public Text rankRival;
    public Text idRival;
    public Text nameSearch;
    public Text lvSearch;
    public Text vipSearch;
    public Text rankSearch;
    public Text idUserSearch;
    public Text txtNotice;

    /// <summary>
    /// Chooses which confirmation panel btnShowUn opens; rival() sets it true and friend() sets it
    /// false.
    /// </summary>
    private bool isRival = false;
    /// <summary>
    /// Reload flags for the friend, request and rival tabs in that order; true means the list is
    /// rebuilt on the next open. needReload3 starts true, while the other two become true only
    /// after getData succeeds.
    /// </summary>
    private bool needReload1;
    private bool needReload2;
    private bool needReload3 = true;
    private DataSet ds;
    private DataTable dtFriend;
    private DataTable dtRequest;
    private DataTable dtRival;
    private DataTable dtSearch;
    /// <summary>
    /// Layout cursor shared by all list builders: x0 and y0 hold the template's position, and y
    /// moves down 210 per row.
    /// </summary>
    private float x0;
    private float y0;
    private float x;
    private float y;

    void Start()
    {
        // getData has to run before friend(), because otherwise needReload1 is still false and
        // friend() only switches tabs without building the list.
        getData();
        friend();
        btnFriend.GetComponent<Button>().onClick.AddListener(delegate { friend(); });
        btnRequest.GetComponent<Button>().onClick.AddListener(delegate { request(); });
        btnRival.GetComponent<Button>().onClick.AddListener(delegate { rival(); });
        btnSearch.GetComponent<Button>().onClick.AddListener(delegate { search(); });
        btnSearchEnter.onClick.AddListener(delegate { enterSearch(); });
        btnCloseDetail.onClick.AddListener(delegate { panelDetail.SetActive(false); });
        btnShowMail.onClick.AddListener(delegate { panelMail.SetActive(true); });
        btnSendMail.onClick.AddListener(delegate { sendMail(); });
        btnCloseMail.onClick.AddListener(delegate { panelMail.SetActive(false); });
        // Opens the unrival confirmation if the rival tab was last chosen through rival(), and the
        // unfriend confirmation otherwise.
        btnShowUn.onClick.AddListener(delegate
        {
            if (!isRival) panelUnFriend.SetActive(true);
            else panelUnRival.SetActive(true);
        });
        btnUnFriend1.onClick.AddListener(delegate { unFriend(); });
        btnUnFriend2.onClick.AddListener(delegate { panelUnFriend.SetActive(false); });
        btnUnRival1.onClick.AddListener(delegate { unRival(); });
        btnUnRival2.onClick.AddListener(delegate { panelUnRival.SetActive(false); });
    }

    private void getData()
    {
        // Exec4's DataSet is read as three tables in the order friends, requests, rivals; on null
        // the old tables and flags are kept.
        ds = ConnectSv.Connect.Exec4("EXECUTE dbo.P4Relationship");
        if (ds != null)
        {
            dtFriend = ds.Tables[0];
            dtRequest = ds.Tables[1];
            dtRival = ds.Tables[2];
            // Raises all three flags, but the visible tab is not rebuilt until its button is
            // pressed again.
            needReload1 = needReload2 = needReload3 = true;
        }
    }

    private void friend()
    {
        isRival = false;
        btnFriend.SetActive(false);
        btnRequest.SetActive(true);
        btnRival.SetActive(true);
        btnSearch.SetActive(true);
        tabFriend.SetActive(true);
        tabRequest.SetActive(false);
        tabRival.SetActive(false);
        tabSearch.SetActive(false);
        // When the list is already current, only tab and button visibility change.
        if (!needReload1) return;
        needReload1 = false;
        // The template is activated so its position can be read and its clones start out active.
        itemFriend.SetActive(true);
        x0 = itemFriend.transform.position.x;
        y0 = itemFriend.transform.position.y;
        x = x0;
        y = y0;
        // Child 0 is kept and later children are removed, which relies on the template being the
        // panel's first child; Destroy is deferred to the end of the frame, so childCount stays
        // stable while the loop runs.
        for (int i = 1; i < panelFriend.childCount; i++)
        {
            GameObject.Destroy(panelFriend.GetChild(i).gameObject);
        }
        if (dtFriend != null)
        {
            foreach (DataRow data in dtFriend.Rows)
            {
                // The template's own text fields are overwritten before each Instantiate so the
                // clone copies that row's values, which leaves the template holding the last row's
                // text.
                idFriend.text = data["Id"].ToString();
                nameFriend.text = "Name: " + data["Name"].ToString();
                lvFriend.text = "Lv: " + data["Lv"].ToString();
                vipFriend.text = "VIP: " + data["Vip"].ToString();

                GameObject instance = Instantiate(itemFriend);
                instance.transform.SetParent(panelFriend.transform, false);
                instance.transform.position = new Vector2(x, y);
                // Each clone sits 210 units below the previous one in world position.
                y -= 210;
            }
        }
        itemFriend.SetActive(false);
        // Content height is y0 - y, which is 210 per row; for example 3 rows give 630 and an empty
        // table gives 0.
        panelFriend.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);
    }

    /// <summary>
    /// Same build steps as friend() for the request table.
    /// </summary>
    private void request()
    {

        btnFriend.SetActive(true);
        btnRequest.SetActive(false);
        btnRival.SetActive(true);
        btnSearch.SetActive(true);
        tabFriend.SetActive(false);
        tabRequest.SetActive(true);
        tabRival.SetActive(false);
        tabSearch.SetActive(false);
        if (!needReload2) return;
        needReload2 = false;
        itemRequest.SetActive(true);
        x0 = itemRequest.transform.position.x;
        y0 = itemRequest.transform.position.y;
        x = x0;
        y = y0;
        for (int i = 1; i < panelRequest.childCount; i++)
        {
            GameObject.Destroy(panelRequest.GetChild(i).gameObject);
        }
        if (dtRequest != null)
        {
            foreach (DataRow data in dtRequest.Rows)
            {
                idRequest.text = data["Id"].ToString();
                nameRequest.text = "Name: " + data["Name"].ToString();
                lvRequest.text = "Lv: " + data["Lv"].ToString();
                vipRequest.text = "VIP: " + data["Vip"].ToString();
                GameObject instance = Instantiate(itemRequest);
                instance.transform.SetParent(panelRequest.transform, false);
                instance.transform.position = new Vector2(x, y);
                y -= 210;
            }
        }
        itemRequest.SetActive(false);
        panelRequest.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);
    }

    private void rival()
    {
        isRival = true;
        btnFriend.SetActive(true);
        btnRequest.SetActive(true);
        btnRival.SetActive(false);
        btnSearch.SetActive(true);
        tabFriend.SetActive(false);
        tabRequest.SetActive(false);
        tabRival.SetActive(true);
        tabSearch.SetActive(false);
        if (!needReload3) return;
        needReload3 = false;
        itemRival.SetActive(true);
        x0 = itemRival.transform.position.x;
        y0 = itemRival.transform.position.y;
        x = x0;
        y = y0;
        for (int i = 1; i < panelRival.childCount; i++)
        {
            GameObject.Destroy(panelRival.GetChild(i).gameObject);
        }
        if (dtRival != null)
        {
            foreach (DataRow data in dtRival.Rows)
            {
                idRival.text = data["Id"].ToString();
                nameRival.text = "Name: " + data["Name"].ToString();
                lvRival.text = "Lv: " + data["Lv"].ToString();
                vipRival.text = "VIP: " + data["Vip"].ToString();
                GameObject instance = Instantiate(itemRival);
                instance.transform.SetParent(panelRival.transform, false);
                instance.transform.position = new Vector2(x, y);
                y -= 210;
            }
        }
        itemRival.SetActive(false);
        panelRival.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);
    }

    /// <summary>
    /// Only switches visibility and hides the template; results are built by enterSearch.
    /// </summary>
    private void search()
    {
        btnFriend.SetActive(true);
        btnRequest.SetActive(true);
        btnRival.SetActive(true);
        btnSearch.SetActive(false);
        tabFriend.SetActive(false);
        tabRequest.SetActive(false);
        tabRival.SetActive(false);
        tabSearch.SetActive(true);
        itemSearch.SetActive(false);
    }

    private void enterSearch()
    {
        // Runs on every press, with no reload flag, and single quotes are doubled so the name
        // stays inside the SQL string literal.
        dtSearch = ConnectSv.Connect.Exec3("EXECUTE dbo.P3Search @Name = '" + ipfSearch.text.Replace("'", "''") + "',");
        itemSearch.SetActive(true);
        x0 = itemSearch.transform.position.x;
        y0 = itemSearch.transform.position.y;
        x = x0;
        y = y0;
        for (int i = 1; i < panelSearch.childCount; i++)
        {
            GameObject.Destroy(panelSearch.GetChild(i).gameObject);
        }
        if (dtSearch != null)
        {
            foreach (DataRow data in dtSearch.Rows)
            {
                idUserSearch.text = data["Id"].ToString();
                nameSearch.text = "Name: " + data["Name"].ToString();
                lvSearch.text = "Lv: " + data["Lv"].ToString();
                vipSearch.text = "VIP: " + data["Vip"].ToString();
                GameObject instance = Instantiate(itemSearch);
                instance.transform.SetParent(panelSearch.transform, false);
                instance.transform.position = new Vector2(x, y);
                y -= 210;
            }
        }
        itemSearch.SetActive(false);
        panelSearch.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);
    }

    /// <summary>
    /// Row buttons call this before an action so the action knows which row object to destroy.
    /// </summary>
    public void setItem(GameObject item)
    {
        itemRe = item;
    }

    public void addFriend(Text id)
    {
        s2 = id.text;
        // The id text is placed into the command unquoted, as a number.
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0AddFriend @S2 = " + s2 + ",");
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Added"));
    }

    public void addRival(Text id)
    {
        s2 = id.text;
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0AddRival @S2 = " + s2 + ",");
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Added"));
    }

    public void request0(Text id)
    {
        s2 = id.text;
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0Request @S2 = " + s2 + ", @Reply = 0,");
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Done"));
    }

    public void request1(Text id)
    {
        s2 = id.text;
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0Request @S2 = " + s2 + ", @Reply = 1,");
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Done"));
    }

    /// <summary>
    /// Stores the id that the detail panel's mail, unfriend and unrival buttons use later.
    /// </summary>
    public void showDetail(Text id)
    {
        s2 = id.text;
        panelDetail.SetActive(true);
    }

    public void showMail(Text idUser)
    {
        s2 = idUser.text;
        panelMail.SetActive(true);
    }

    private void sendMail()
    {
        // Empty content does nothing, and the mail panel stays open.
        if (content.text == "") return;
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0SendMail @S2 = " + s2 + ", @Content = '" + content.text.Replace("'", "''") + "',");
        content.text = "";
        panelMail.SetActive(false);
        StartCoroutine(notice("Sent"));
    }

    /// <summary>
    /// Acts on the s2 stored by showDetail, closes both panels, removes the row and reloads all
    /// tables.
    /// </summary>
    private void unFriend()
    {
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0UnFriend @S2 = " + s2 + ",");
        panelUnFriend.SetActive(false);
        panelDetail.SetActive(false);
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Deleted"));
    }

    private void unRival()
    {
        ConnectSv.Connect.Exec0("EXECUTE dbo.P0UnRival @S2 = " + s2 + ",");
        panelUnRival.SetActive(false);
        panelDetail.SetActive(false);
        GameObject.Destroy(itemRe);
        getData();
        StartCoroutine(notice("Deleted"));
    }

    /// <summary>
    /// Shows the message for one second; if two notices overlap, the first one's timer hides the
    /// panel while the second text is still showing.
    /// </summary>
    private IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }

}
