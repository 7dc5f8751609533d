/*
 * Settings screen that shows the music on/off state and redeems gift codes. The PlayerPrefs key
 * "music" holds 1 when music is off; Start chooses which of the two icons to show from it, and
 * offMusic and onMusic swap the icons, store the key and stop or play the shared background audio.
 * Codes are sent to the server, and its reply string picks the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrSetting : MonoBehaviour
{
    public Image Music1;
    public Image Music2;
    public Button btnCode;

    public InputField ipfCode;

    public Text txtNotice;
    public GameObject panelNotice;

    private string getReturn = "0";

    void Start()
    {
        // A missing key reads as 0, so music counts as on by default.
        if (PlayerPrefs.GetInt("music") != 1)
        {
            Music1.enabled = true;
            Music2.enabled = false;
        }
        else
        {
            Music1.enabled = false;
            Music2.enabled = true;
        }
        btnCode.onClick.AddListener(delegate
        {
            if (ipfCode.text != "")
            {
                getReturn = ConnectSv.Connect.Exec1("EXECUTE dbo.P1Code @Code = '" + ipfCode.text.Replace("'", "''") + "',");
                // Reply "2" means already used, "1" means success, and anything else is a failure;
                // the field is cleared in every case.
                if(getReturn == "2") StartCoroutine(notice("Previously used code!"));
                else if(getReturn == "1") StartCoroutine(notice("Received"));
                else StartCoroutine(notice("Failed!"));
                ipfCode.text = "";
            }
        });
    }

    public void offMusic()
    {
        Music1.enabled = false;
        Music2.enabled = true;
        PlayerPrefs.SetInt("music", 1);
        AudioPlayerManager.bgAudio2.Stop();
        StartCoroutine(notice("Music turned Off!"));
    }

    public void onMusic()
    {
        Music2.enabled = false;
        Music1.enabled = true;
        PlayerPrefs.SetInt("music", 0);
        AudioPlayerManager.bgAudio2.Play();
        StartCoroutine(notice("Music turned On!"));
    }

    private IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }
}
