/*
 * Shows mail in three tabs (battle, system, chat) from one fetch of three tables. getData fills
 * the tables and sets every tab's reload flag. Each tab method switches which buttons and tabs are
 * visible, then rebuilds its list only if its flag is set. A rebuild writes a row's values into a
 * template item, clones it, and stacks the clones 210 units apart; then the scroll panel is sized
 * to fit. Public setters record the selected mail, list item and reply target. delete and sendMail
 * then use those values in stored-procedure calls, showing a one-second notice afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;

public class ScrMail : MonoBehaviour
{
    /// <summary>
    /// Mail id passed to the delete procedure. setMailId sets it, and it is "0" until then.
    /// </summary>
    private string mailId = "0";
    public Button btnSendMail;
    public Button btnCloseMail;

    public Button btnConfirm;
    public Button btnReject;
    public Button btnShowDelete;
    public Button btnCloseDetail;
    public Button btnShowMail;

    public GameObject btnBattle;
    public GameObject btnSystem;
    public GameObject btnChat;
    public GameObject tabBattle;
    public GameObject tabSystem;
    public GameObject tabChat;
    public GameObject panelDelete;
    public GameObject panelMail;
    public GameObject panelNotice;
    public GameObject panelDetail;
    public GameObject itemSystem;
    public GameObject itemChat;
    public GameObject itemBattle;
    /// <summary>
    /// List item that delete destroys; setItem sets it.
    /// </summary>
    private GameObject item;

    public Transform panelBattle;
    public Transform panelSystem;
    public Transform panelChat;

    public Text idBattle;
    public Text idSystem;
    public Text idChat;
    public Text idS1;
    public Text nameS1;
    public Text createdAt;
    public Text contentChat;
    public Text txtNotice;

    private string s1;
    public InputField content;

    private DataSet ds;
    private DataTable dtBattle;
    private DataTable dtSystem;
    private DataTable dtChat;

    /// <summary>
    /// A tab rebuilds only while its flag is set. getData sets all three after a successful fetch,
    /// and only the chat flag starts true.
    /// </summary>
    private bool needReload1;
    private bool needReload2;
    private bool needReload3 = true;
    /// <summary>
    /// x0 and y0 are the template's position, and x and y are where the next clone goes. All three
    /// tabs share these fields, and each rebuild resets them.
    /// </summary>
    private float x0;
    private float y0;
    private float x;
    private float y;

    void Start()
    {
        // getData must come before battle so the battle flag and table are set when the first tab
        // is drawn.
        getData();
        battle();

        btnBattle.GetComponent<Button>().onClick.AddListener(() =>
        {
            battle();
        });

        btnSystem.GetComponent<Button>().onClick.AddListener(() =>
        {
            system();
        });

        btnChat.GetComponent<Button>().onClick.AddListener(() =>
        {
            chat();
        });

        btnCloseDetail.onClick.AddListener(() =>
        {
            panelDetail.SetActive(false);
        });

        btnShowMail.onClick.AddListener(() =>
        {
            panelMail.SetActive(true);
        });

        btnSendMail.onClick.AddListener(() =>
        {
            sendMail();
        });

        btnCloseMail.onClick.AddListener(() =>
        {
            panelMail.SetActive(false);
        });

        btnShowDelete.onClick.AddListener(() =>
        {
            panelDelete.SetActive(true);
        });

        btnConfirm.onClick.AddListener(() =>
        {
            delete();
        });

        btnReject.onClick.AddListener(() =>
        {
            panelDelete.SetActive(false);
        });
    }

    void getData()
    {
        // Table order must be battle, system, chat. A null result keeps the previous tables and
        // flags.
        ds = Connect.Exec4("EXECUTE dbo.P4Mail");
        if (null != ds)
        {
            dtBattle = ds.Tables[0];
            dtSystem = ds.Tables[1];
            dtChat = ds.Tables[2];
            needReload1 = needReload2 = needReload3 = true;
        }
    }

    void battle()
    {
        btnBattle.SetActive(false);
        btnSystem.SetActive(true);
        btnChat.SetActive(true);
        tabBattle.SetActive(true);
        tabSystem.SetActive(false);
        tabChat.SetActive(false);

        // Switching back to a tab that is already built only changes visibility. Its list is kept
        // until getData sets the flag again.
        if (!needReload1) return;
        needReload1 = false;

        // The template is made active so its clones start active, and it is deactivated again
        // after the loop.
        itemBattle.SetActive(true);
        x0 = itemBattle.transform.position.x;
        y0 = itemBattle.transform.position.y;
        x = x0;
        y = y0;

        // The loop starts at index 1, so the first child is kept and later children from the
        // previous build are destroyed.
        for (int i = 1; i < panelBattle.childCount; i++)
        {
            Destroy(panelBattle.GetChild(i).gameObject);
        }

        if (null != dtBattle)
        {
            foreach (DataRow dr in dtBattle.Rows)
            {
                // The template's labels are written before cloning, so each clone carries its own
                // row's values.
                idBattle.text = dr["Id"].ToString();
                GameObject newItem = Instantiate<GameObject>(itemBattle);
                newItem.transform.SetParent(panelBattle.transform, false);
                // Each clone goes 210 units below the previous one. With three rows, y ends at y0
                // - 630.
                newItem.transform.position = new Vector2(x, y);
                y = y - 210;
            }
        }

        itemBattle.SetActive(false);
        // Height equals the stacked distance, so three rows give a height of 630, and an empty
        // table gives 0.
        panelBattle.GetComponent<RectTransform>().sizeDelta = new Vector2 (0, y0 - y);
    }

    void system()
    {
        btnBattle.SetActive(true);
        btnSystem.SetActive(false);
        btnChat.SetActive(true);
        tabBattle.SetActive(false);
        tabSystem.SetActive(true);
        tabChat.SetActive(false);

        if (!needReload2) return;
        needReload2 = false;

        itemSystem.SetActive(true);
        x0 = itemSystem.transform.position.x;
        y0 = itemSystem.transform.position.y;
        x = x0;
        y = y0;

        for (int i = 1; i < panelSystem.childCount; i++)
        {
            Destroy(panelSystem.GetChild(i).gameObject);
        }

        if (null != dtSystem)
        {
            foreach (DataRow dr in dtSystem.Rows)
            {
                // Same rebuild as the battle tab, using the system table and template.
                idSystem.text = dr["Id"].ToString();
                GameObject newItem = Instantiate<GameObject>(itemSystem);
                newItem.transform.SetParent(panelSystem.transform, false);
                newItem.transform.position = new Vector2(x, y);
                y = y - 210;
            }
        }

        itemSystem.SetActive(false);
        panelSystem.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);    
    }

    void chat()
    {
        btnBattle.SetActive(true);
        btnSystem.SetActive(true);
        btnChat.SetActive(false);
        tabBattle.SetActive(false);
        tabSystem.SetActive(false);
        tabChat.SetActive(true);

        if (!needReload3) return;
        needReload3 = false;

        itemChat.SetActive(true);
        x0 = itemChat.transform.position.x;
        y0 = itemChat.transform.position.y;
        x = x0;
        y = y0;

        for (int i = 1; i < panelChat.childCount; i++)
        {
            Destroy(panelChat.GetChild(i).gameObject);
        }

        if (null != dtChat)
        {
            foreach (DataRow dr in dtChat.Rows)
            {
                // Chat rows fill five labels on the template before each clone is made.
                idChat.text = dr["Id"].ToString();
                idS1.text = dr["S1"].ToString();
                nameS1.text = "From: " + dr["Name"].ToString();
                createdAt.text = "At: " + dr["CreatedAt"].ToString();
                contentChat.text = dr["Content"].ToString();
                GameObject newItem = Instantiate<GameObject>(itemChat);
                newItem.transform.SetParent(panelChat.transform, false);
                newItem.transform.position = new Vector2(x, y);
                y = y - 210;
            }
        }

        itemChat.SetActive(false);
        panelChat.GetComponent<RectTransform>().sizeDelta = new Vector2(0, y0 - y);
    }

    /// <summary>
    /// setMailId and setItem together pick what delete removes, so both should be called before
    /// confirming.
    /// </summary>
    public void setMailId(Text id)
    {
        mailId = id.text;
    }

    public void setItem(GameObject it)
    {
        item = it;
    }

    /// <summary>
    /// Records the clicked Text as the reply target and opens the detail panel.
    /// </summary>
    public void showDetail(Text id) {
        s1 = id.text;
        panelDetail.SetActive(true);
    }

    void sendMail() {
        // Empty content is ignored silently, with no notice shown.
        if (content.text == "") return;

        // Quotes in the content are doubled inline, the same way Escape does it. A null s1 is sent
        // as an empty string.
        Connect.Exec0("EXECUTE dbo.P0SendMail @S2 = '" + Escape(s1) + "', @Content = '" + content.text.Replace("'", "''") + "',");
        content.text = "";
        panelMail.SetActive(false);
        StartCoroutine(notice("Sent"));
    }

    void delete() {
        // The deletion runs before the item is destroyed and the data is fetched again.
        Connect.Exec0("EXECUTE dbo.P0DeleteMail @MailId = '" + Escape(mailId) + "',");
        panelDelete.SetActive(false);
        panelDetail.SetActive(false);
        Destroy(item);
        // The refetch sets every reload flag, but the open tab is rebuilt only when its method
        // runs again. Destroying the item keeps it out of view in the meantime.
        getData();
        StartCoroutine(notice("Deleted"));
    }

    static string Escape(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Hides the notice one second after each call, as on the login screen.
    /// </summary>
    IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1f);
        panelNotice.SetActive(false);
    }
}
