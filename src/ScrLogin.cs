/*
 * Runs the login screen. Login, forgot and register panels are swapped with SetActive, and a
 * one-second notice panel reports failures. Login sends the name and password to a stored
 * procedure with quotes doubled, and its string result decides between failure, lock and success.
 * On success the name is saved, and the password is saved only if remember is on; then the
 * server-select scene loads. Registration checks both password fields locally before calling the
 * server, and on success copies the credentials into the login panel.
 */
using System.Collections;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScrLogin : MonoBehaviour
{
    public GameObject panelLogin;
    public GameObject panelFogot;
    public GameObject panelRegister;
    public GameObject panelNotice;
    public InputField ipfUNameL;
    public InputField ipfPassL;
    public InputField ipfUNameR;
    public InputField ipfPassR;
    public InputField ipfPass2R;
    public Toggle tglRememberL;
    public Button btnLoginL;
    public Button btnRegisterL;
    public Button btnFogotL;
    public Button btnLoginF;
    public Button btnRegisterR;
    public Button btnLoginR;
    public Text txtNotice;

    void Start()
    {
        // A missing PlayerPrefs key reads back as an empty string, so on a first run the field
        // stays blank.
        if (PlayerPrefs.GetString("UName") != null)
        {
            ipfUNameL.text = PlayerPrefs.GetString("UName");
        }

        if (PlayerPrefs.GetString("UName") != null)
        {
            // Pass holds "" when remember was off at the last successful login, because the else
            // branch below stores it that way.
            ipfPassL.text = PlayerPrefs.GetString("Pass");
        }

        btnFogotL.onClick.AddListener(() =>
        {
            panelLogin.SetActive(false);
            panelFogot.SetActive(true);
        });

        btnRegisterL.onClick.AddListener(() =>
        {
            panelLogin.SetActive(false);
            panelRegister.SetActive(true);
        });

        btnLoginL.onClick.AddListener(() =>
        {
            // Blank fields are rejected before any server call.
            if (ipfUNameL.text == "" || ipfPassL.text == "")
            {
                StartCoroutine(notice("Login failed!"));
                return;
            }

            // Escape doubles each single quote, so a quote typed in either field stays inside the
            // SQL string literal.
            string result = Connect0.Exec1("EXECUTE dbo.P1Login @UName = '" + Escape(ipfUNameL.text) + "', @Pass = '" + Escape(ipfPassL.text) + "'");

            // "0" means failure and "2" means locked. Any other result, including unexpected
            // values, falls through to success.
            if (result == "0")
            {
                StartCoroutine(notice("Login failed!"));
                return;
            }

            if (result == "2")
            {
                StartCoroutine(notice("Account is locked!"));
                return;
            }

            // The name is saved in both branches. Only the password depends on the toggle, and
            // saving "" clears a password remembered earlier.
            if (tglRememberL.isOn)
            {
                PlayerPrefs.SetString("UName", ipfUNameL.text);
                PlayerPrefs.SetString("Pass", ipfPassL.text);
            }
            else
            {
                PlayerPrefs.SetString("UName", ipfUNameL.text);
                PlayerPrefs.SetString("Pass", "");
            }

            SceneManager.LoadScene("SceneSelectSv");
        });

        btnLoginF.onClick.AddListener(() =>
        {
            panelFogot.SetActive(false);
            panelLogin.SetActive(true);
        });

        btnLoginR.onClick.AddListener(() =>
        {
            panelRegister.SetActive(false);
            panelLogin.SetActive(true);
        });

        btnRegisterR.onClick.AddListener(() =>
        {
            // A password mismatch or any blank field fails before the server is contacted.
            if (ipfPassR.text != ipfPass2R.text || ipfUNameR.text == "" || ipfPassR.text == "" || ipfPass2R.text == "")
            {
                StartCoroutine(notice("Register failed!"));
                return;
            };

            // Only a "1" result counts as success. The login fields are then filled so the new
            // account can log in straight away.
            if (Connect0.Exec1("EXECUTE dbo.P1Register @UName = '" + Escape(ipfUNameR.text) + "', @Pass = '" + Escape(ipfPassR.text) + "'") == "1")
            {
                ipfUNameL.text = ipfUNameR.text;
                ipfPassL.text = ipfPassR.text;
                panelRegister.SetActive(false);
                panelLogin.SetActive(true);
            }
            else
            {
                StartCoroutine(notice("Register failed!"));
            }
        });
    }

    static string Escape(string value)
    {
        // Null becomes an empty string, so callers always receive text. For example, a'b becomes
        // a''b.
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// The panel is hidden one second after each call. With two calls in a row, the first one's
    /// timer can hide the second message early.
    /// </summary>
    IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1f);
        panelNotice.SetActive(false);
    }
}
