/*
 * Lets a logged-in user pick a game server or change the password. Start asks the account database
 * (Connect0) for the servers available to the username stored in PlayerPrefs and keeps each
 * server's value, name and connection string in three parallel lists indexed by dropdown position.
 * Selecting a server points Connect at its connection string and asks that server for the user's
 * id, then either opens the new-user scene or records the choice on the account database and opens
 * the main scene. The password panel checks its inputs locally before anything is sent.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScrSelectSv : MonoBehaviour
{
    public GameObject panelSv;
    public GameObject panelChangePass;
    public GameObject panelNotice;

    public Dropdown drdServer;
    public Button btnSelect;
    public Button btnToChangePass;
    public Button btnChangePass;
    public Button btnBack;

    public InputField ipfOldPass;
    public InputField ipfNewPass;
    public InputField ipfNewPass2;

    public Text txtNotice;

    /// <summary>
    /// Static, so the chosen server number can still be read after the scene changes.
    /// </summary>
    public static int SvValue = 0;
    /// <summary>
    /// Entry i of each of these lists belongs to dropdown option i.
    /// </summary>
    private List<string> drdValue = new List<string> {};
    private List<string> drdName = new List<string> {};
    private List<string> drdConn = new List<string> {};
    private DataTable dt;

    void Start()
    {
        dt = ConnectSv.Connect0.Exec3("EXECUTE dbo.P3Server @UName = '" + PlayerPrefs.GetString("UName").Replace("'", "''") + "'");
        if (dt != null)
        {
            foreach (DataRow data in dt.Rows)
            {
                drdValue.Add(data["Value"].ToString());
                drdName.Add(data["Name"].ToString());
                drdConn.Add(data["Conn"].ToString());
            }
            drdServer.ClearOptions();
            drdServer.AddOptions(drdName);
        }
        btnSelect.onClick.AddListener(delegate
        {
            // Catches a parse failure, an index out of range when no servers were loaded (empty
            // lists with value 0), and any exception from SetSv.
            try
            {
                SvValue = int.Parse(drdValue[drdServer.value]);
                ConnectSv.Connect.SetSv(drdConn[drdServer.value]);
            }
            catch (Exception)
            {
                StartCoroutine(notice("Connect failed!"));
                return;
            }
            string keyId = ConnectSv.Connect.Exec1("EXECUTE dbo.P1SelectSv @UName = '" + PlayerPrefs.GetString("UName").Replace("'", "''") + "',");
            // An id of "0" sends the user to new-user setup instead of the main scene.
            if (keyId == "0")
            {
                SceneManager.LoadScene("SceneNewUser");
                return;
            }
            ConnectSv.Connect0.Exec1("EXECUTE dbo.P0SelectSv @UName = '" + PlayerPrefs.GetString("UName").Replace("'", "''") + "', @SvValue = " + SvValue + ", @Id = " + keyId);
            ConnectSv.Connect.param = " @Id = " + keyId;
            SceneManager.LoadScene("SceneMain");


        });
        btnToChangePass.onClick.AddListener(delegate
        {
            panelSv.SetActive(false);
            panelChangePass.SetActive(true);
        });
        btnChangePass.onClick.AddListener(delegate
        {
            // A mismatch between the two new passwords, or any empty field, is rejected without
            // contacting the server.
            if (ipfNewPass.text != ipfNewPass2.text || ipfOldPass.text == "" ||
                ipfNewPass.text == "" || ipfNewPass2.text == "")
            {
                StartCoroutine(notice("Change password failed!"));
                return;
            }
            string result = ConnectSv.Connect0.Exec1("EXECUTE dbo.P1ChangePass @UName = '" + PlayerPrefs.GetString("UName").Replace("'", "''") + "', @Pass = '" +
                ipfOldPass.text.Replace("'", "''") + "', @Pass2 = '" + ipfNewPass.text.Replace("'", "''") + "'");
            // Reply "1" means changed, "2" is the server's seven-day limit, and anything else is
            // reported as a failure.
            if (result == "1")
            {
                panelChangePass.SetActive(false);
                panelSv.SetActive(true);
                StartCoroutine(notice("Changed"));
                return;
            }
            if (result == "2")
            {
                StartCoroutine(notice("Password only be changed after 7 days!"));
                return;
            }
            StartCoroutine(notice("Change password failed!"));
        });
        btnBack.onClick.AddListener(delegate
        {
            panelChangePass.SetActive(false);
            panelSv.SetActive(true);
        });
    }

    private IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }
}
