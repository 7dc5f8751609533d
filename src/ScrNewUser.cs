/*
 * Handles the new-character screen. An empty name only shows a one-second notice. Otherwise the
 * stored user name and the entered name go to the server, which returns a key id, where "0" means
 * failure. On success the chosen server and id are recorded through Connect0, the id is kept in
 * Connect.param, and the main scene loads. Back returns to server selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ConnectSv;

public class ScrNewUser : MonoBehaviour
{
    public InputField ipfName;
    public Button btnNewUser;
    public Button btnBack;
    public Text txtNotice;
    public GameObject panelNotice;

    // Start is called before the first frame update
    void Start()
    {
        btnNewUser.onClick.AddListener(() =>
        {
            if (ipfName.text == "")
            {
                StartCoroutine(notice("Create failed!"));
            }
            else
            {
                // Both names pass through sqlText before being placed inside quoted literals in
                // the command text.
                string keyId = Connect.Exec1("EXECUTE dbo.P1NewUser @UName = '" + sqlText(PlayerPrefs.GetString("UName")) +
                    "', @Name = '" + sqlText(ipfName.text) + "'," );
                if (keyId == "0")
                {
                    StartCoroutine(notice("Create failed!"));
                }
                else
                {
                    Connect0.Exec1("EXECUTE dbo.P0SelectSv @UName = '" + sqlText(PlayerPrefs.GetString("UName")) + "', @SvValue = " + ScrSelectSv.SvValue
                        + ", @Id = " + keyId);
                    // Connect.param keeps the new id as a parameter fragment, for example " @Id =
                    // 42".
                    Connect.param = " @Id = " + keyId;
                    SceneManager.LoadScene("SceneMain");
                }
            }
        });
        btnBack.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("SceneSelectSv");
        });
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
    /// it's becomes it''s. Null is returned unchanged.
    /// </summary>
    private static string sqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }
}
