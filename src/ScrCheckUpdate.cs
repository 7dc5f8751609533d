/*
 * Downloads the server address from the url once, passes it to ConnectSv.Connect0.SetSv and loads
 * the login scene. A failed request or an exception in that hand-off shows the notice panel
 * instead. retry() runs the same path and skips the download once sv holds an address.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ScrCheckUpdate : MonoBehaviour
{
    public GameObject panelNotice;
    // The address page; a setting, as the editor keeps it.
    public string url = "http://203.0.113.10:8080/ninja/ip2.html";
    private string sv = "";
    void Awake()
    {
        // Only desktop and handheld devices get a fixed windowed resolution; other device types
        // keep the default.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            Screen.SetResolution(338, 600, false);
        }
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            Screen.SetResolution(720, 1280, false);
        }
    }
    void Start()
    {
        StartCoroutine(load());
    }
    public void retry()
    {
        StartCoroutine(load());
    }
    IEnumerator load()
    {
        if (sv == "")
        {
            panelNotice.SetActive(false);
            using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
            {
                // Request and wait for the desired page.
                yield return webRequest.SendWebRequest();
                if (webRequest.result != UnityWebRequest.Result.Success)
                {
                    panelNotice.SetActive(true);
                    yield break;
                }
                else
                {
                    // The whole response body is kept as is and reused by later retries, even if
                    // connect then fails.
                    sv = webRequest.downloadHandler.text;
                    connect();
                }
            }
        }
        else
        {
            connect();
        }
    }
    private void connect()
    {
        try
        {
            ConnectSv.Connect0.SetSv(sv);
            SceneManager.LoadScene("SceneLogin");
        }
        catch (System.Exception)
        {
            panelNotice.SetActive(true);
            return;
        }
    }
}
