/*
 * Loads server and guild chat histories from one stored procedure into two text panes, switches
 * between panes with two buttons, and sends a typed line to whichever pane is active. A sent line
 * is appended locally straight away; the full history is replaced only by a refresh.
 */
using System.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScrChat : MonoBehaviour
{
    public ScrollRect scrollSv, scrollGuild;
    public GameObject btnSv, btnGuild, panelSv, panelGuild;
    public Button btnRefresh, btnEnter;
    public InputField ipfChat;
    public Text txtSv, txtGuild;
    private string chatSv;
    private string chatGuild = "";
    private DataSet ds;
    private DataTable dtSv, dtGuild;
    private bool isSv = true;
    void Start()
    {
        loadData();
        btnSv.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnGuild.SetActive(true);
            btnSv.SetActive(false);
            panelGuild.SetActive(false);
            panelSv.SetActive(true);
            isSv = true;
        });
        btnGuild.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnSv.SetActive(true);
            btnGuild.SetActive(false);
            panelSv.SetActive(false);
            panelGuild.SetActive(true);
            isSv = false;
        });
        btnRefresh.onClick.AddListener(() => { loadData(); });
        btnEnter.onClick.AddListener(() =>
        {
            if (isSv)
            {
                // Single quotes are doubled, the SQL way of writing a quote inside a string
                // literal.
                ConnectSv.Connect.Exec0("EXECUTE dbo.P0Chat @Type = 1, @Content = '" + ipfChat.text.Replace("'", "''") + "',");
                chatSv += "<b>me: </b>" + ipfChat.text + "\n";
                txtSv.text = chatSv;
                // A position of (0,0) scrolls to the bottom, where the newest line was appended.
                scrollSv.normalizedPosition = new Vector2(0, 0);
            }
            else
            {
                ConnectSv.Connect.Exec0("EXECUTE dbo.P0Chat @Type = 2, @Content = '" + ipfChat.text.Replace("'", "''") + "',");
                chatGuild += "<b>me: </b>" + ipfChat.text + "\n";
                txtGuild.text = chatGuild;
                scrollGuild.normalizedPosition = new Vector2(0, 0);
            }
            ipfChat.text = "";
        });
    }
    private void loadData()
    {
        // Both histories are cleared before the query, so a failed fetch leaves both panes empty.
        chatSv = "";
        chatGuild = "";
        ds = ConnectSv.Connect.Exec4("EXECUTE dbo.P4Chat");
        if (ds != null)
        {
            dtSv = ds.Tables[0];
            dtGuild = ds.Tables[1];
            foreach (DataRow row in dtSv.Rows)
            {
                // Each row is prepended, so the table order is reversed: rows A, B, C display as
                // C, B, A.
                chatSv = "<b>" + row["Name"].ToString() + "</b>(" + row["CreatedAt"].ToString() + "): " + row["Content"].ToString() + "\n" + chatSv;
            }
            foreach (DataRow row in dtGuild.Rows)
            {
                chatGuild = "<b>" + row["Name"].ToString() + "</b>(" + row["CreatedAt"].ToString() + "): " + row["Content"].ToString() + "\n" + chatGuild;
            }
        }
        txtSv.text = chatSv;
        txtGuild.text = chatGuild;
        scrollSv.normalizedPosition = new Vector2(0, 0);
        scrollGuild.normalizedPosition = new Vector2(0, 0);
    }
}
