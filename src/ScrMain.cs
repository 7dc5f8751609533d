/*
 * Drives the main hub screen: it loads the player's stats from the server once, shows them, and
 * wires the house buttons to timed enter windows that open scenes or panels or claim energy and
 * BP. The loaded values are kept in public static strings and floats, and Update copies them back
 * to the UI whenever needReload is raised. Each house click starts a five-second coroutine that
 * shows its enter button. For houses 4 and 5, a refused claim starts a second coroutine that
 * overlaps the first. Small toggle and notice panels are handled by public methods and a
 * one-second notice coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ConnectSv;

public class ScrMain : MonoBehaviour
{
    public Image bgDay;

    public Slider sliderEx;

    public Text txtName;
    public Text txtLv;
    /// <summary>
    /// The static str fields keep the last value shown for each stat. Being public and static, any
    /// script can change them and set needReload, and the next Update writes them into the Text
    /// fields.
    /// </summary>
    public static string strLv;
    public Text txtEx;
    public static string strEx;
    public Text txtGold;
    public static string strGold;
    public Text txtDiamond;
    public static string strDiamond;
    public Text txtEnergy;
    public static string strEnergy;
    public Text txtBP;
    public static string strBP;

    public Text txtSvTime;
    /// <summary>
    /// Starts empty, so until loadData or a reload runs, the server time text is cleared on reload
    /// rather than null.
    /// </summary>
    public static string strSvTime = "";

    public Text txtNoticeEvent;

    public Text txtTimeEnergy;
    public Text txtTimeBP;
    public Text txtNotice;

    public Button btnHouse1;
    public Button btnHouse2;
    public Button btnHouse3;
    public Button btnHouse4;
    public Button btnHouse5;

    public Button btnClosePanel2;
    public Button btnClosePanel3;

    public GameObject btnEnter1;
    public GameObject btnEnter2;
    public GameObject btnEnter3;
    public GameObject btnEnter4;
    public GameObject btnEnter5;

    public GameObject panelHouse2;
    public GameObject panelHouse3;
    public GameObject panelHouse4;
    public GameObject panelHouse5;

    public GameObject panelNotice;
    public GameObject panelTool;
    public GameObject panelActivity;
    public GameObject panelEvent;
    public GameObject panelHideTool;
    public GameObject panelHideActivity;

    public GameObject btnOpenTool;

    /// <summary>
    /// Set by the first ScrMain to wake. Any later copy destroys itself in Awake, so only one
    /// survives scene loads.
    /// </summary>
    private static ScrMain instance = null;

    public static GameObject canvasMain = null;

    private static Sprite spDay = null;

    private static DataRow drMain = null;

    /// <summary>
    /// Level and experience as numbers. The experience bar's maximum is derived from the level as
    /// (Lv + 1) * 100.
    /// </summary>
    public static float flLv;
    public static float flEx;
    public static float flFullEx;
    public static float flPercent = 0;

    /// <summary>
    /// Polled every frame. Setting it true makes Update push the cached strings and recompute the
    /// bar once, and Update clears it again first.
    /// </summary>
    public static bool needReload = false;

    /// <summary>
    /// Open state of the two toggle panels. Both start false, so the first call to either toggle
    /// method opens its panel.
    /// </summary>
    private bool statePanelTool = false;
    private bool statePanelActivity = false;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keeps this canvas object across scene changes, so the static reference stays valid
            // after leaving the main scene.
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        canvasMain = gameObject;

        AudioPlayerManager.bgAudio.Stop();
        // Switches from bgAudio to bgAudio2 unless the "music" preference is 1. A missing key
        // reads as 0, so the track plays.
        if (PlayerPrefs.GetInt("music") != 1)
        {
            AudioPlayerManager.bgAudio2.Play();
        }

        spDay = Resources.Load<Sprite>("Images/background/night2");
        // The night sprite is used from 19:00 through 05:59. Hours 6 through 18 keep the day
        // image.
        if (DateTime.Now.Hour > 18 || DateTime.Now.Hour < 6) bgDay.sprite = spDay;

        loadData();

        // Each house button starts house(n), which shows that house's enter button for five
        // seconds.
        btnHouse1.onClick.AddListener(() =>
        {
            StartCoroutine(house(1));
        });
        btnHouse2.onClick.AddListener(() =>
        {
            StartCoroutine(house(2));
        });
        btnHouse3.onClick.AddListener(() =>
        {
            StartCoroutine(house(3));
        });
        btnHouse4.onClick.AddListener(() =>
        {
            StartCoroutine(house(4));
        });
        btnHouse5.onClick.AddListener(() =>
        {
            StartCoroutine(house(5));
        });

        // Enter 1 changes scene, enters 2 and 3 open panels that their close buttons hide, and
        // enters 4 and 5 claim energy and BP from the server.
        btnEnter1.GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.LoadScene("SceneHouse1");
        });

        btnEnter2.GetComponent<Button>().onClick.AddListener(() =>
        {
            panelHouse2.SetActive(true);
        });
        btnClosePanel2.onClick.AddListener(() =>
        {
            panelHouse2.SetActive(false);
        });

        btnEnter3.GetComponent<Button>().onClick.AddListener(() =>
        {
            panelHouse3.SetActive(true);
        });
        btnClosePanel3.onClick.AddListener(() =>
        {
            panelHouse3.SetActive(false);
        });

        btnEnter4.GetComponent<Button>().onClick.AddListener(() =>
        {
            getEnergy();
        });

        btnEnter5.GetComponent<Button>().onClick.AddListener(() =>
        {
            getBP();
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (needReload)
        {
            needReload = false;
            // Uses the same derivation as loadData: Lv 3 gives a full bar of 400, so 100
            // experience sets the slider to 0.25. txtEx is taken from strEx as stored and is not
            // rebuilt from flEx.
            flFullEx = (flLv + 1) * 100;
            flPercent = flEx / flFullEx;
            sliderEx.value = flPercent;
            txtLv.text = strLv;
            txtEx.text = strEx;
            txtGold.text = strGold;
            txtDiamond.text = strDiamond;
            txtEnergy.text = strEnergy;
            txtBP.text = strBP;
            txtSvTime.text = strSvTime;
        }
    }

    private void loadData()
    {
        // Fetches the player's summary row. If it is null, every Text keeps its existing value and
        // the event panel is not opened.
        drMain = Connect.Exec2("EXECUTE dbo.P2Main");
        if (drMain != null)
        {
            txtName.text = drMain["Name"].ToString();

            // float.Parse throws if Lv or LvExp is not numeric in the current culture's format.
            flLv = float.Parse(drMain["Lv"].ToString());
            flEx = float.Parse(drMain["LvExp"].ToString());

            flFullEx = (flLv + 1) * 100;

            flPercent = flEx / flFullEx;
            sliderEx.value = flPercent;

            strLv = drMain["Lv"].ToString();
            // Shown as experience over full bar, for example "100/400".
            strEx = flEx.ToString() + "/" + flFullEx.ToString();
            strGold = drMain["Gold"].ToString();
            strDiamond = drMain["Diamond"].ToString();
            strEnergy = drMain["Energy"].ToString();
            strBP = drMain["BP"].ToString();
            strSvTime = drMain["SvTime"].ToString();

            txtLv.text = strLv;
            txtEx.text = strEx;
            txtGold.text = strGold;
            txtDiamond.text = strDiamond;
            txtEnergy.text = strEnergy;
            txtBP.text = strBP;
            txtSvTime.text = strSvTime;

            txtNoticeEvent.text = drMain["Notice"].ToString();
            // The event panel opens on every successful load, showing the row's Notice text.
            panelEvent.SetActive(true);
        }
    }

    private void getEnergy()
    {
        DataRow result = Connect.Exec2("EXECUTE dbo.P2GetEnergy");
        if (result != null)
        {
            // Result "1" means the claim succeeded. Both the Text fields and the static copies are
            // updated, so a later needReload does not bring back the old gold and energy.
            if(result["Result"].ToString() == "1")
            {
                StartCoroutine(notice("Done"));
                txtGold.text = result["Gold"].ToString();
                txtEnergy.text = result["Energy"].ToString();

                strGold = result["Gold"].ToString();
                strEnergy = result["Energy"].ToString();
            }
            else
            {
                // On any other result, the server's TimeEnergy text is shown and houseTime(4)
                // displays the wait panel.
                txtTimeEnergy.text = result["TimeEnergy"].ToString();
                StartCoroutine(houseTime(4));
            }
        }
    }

    private void getBP()
    {
        DataRow result = Connect.Exec2("EXECUTE dbo.P2GetBP");
        if (result != null)
        {
            // Mirrors getEnergy for BP, showing TimeBP and using houseTime(5) when the claim is
            // refused.
            if (result["Result"].ToString() == "1")
            {
                StartCoroutine(notice("Done"));
                txtGold.text = result["Gold"].ToString();
                txtBP.text = result["BP"].ToString();

                strGold = result["Gold"].ToString();
                strBP = result["BP"].ToString();
            }
            else
            {
                txtTimeBP.text = result["TimeBP"].ToString();
                StartCoroutine(houseTime(5));
            }
        }
    }

    public void OpenPanelTool()
    {
        statePanelTool = !statePanelTool;
        panelTool.SetActive(statePanelTool);
        panelHideTool.SetActive(statePanelTool);

        if (statePanelTool == true)
        {
            // Rotating by -90 on open and +90 on close cancels out, so the button returns to its
            // starting angle after each open/close pair.
            btnOpenTool.transform.Rotate(new Vector3(0, 0, -90));
        }
        else
        {
            btnOpenTool.transform.Rotate(new Vector3(0, 0, 90));
        }
    }

    public void OpenPanelActivity()
    {
        statePanelActivity = !statePanelActivity;
        panelActivity.SetActive(statePanelActivity);
        panelHideActivity.SetActive(statePanelActivity);
    }

    public void OpenPanelNotice()
    {
        panelEvent.SetActive(true);
    }
    public void ClosePanelNotice()
    {
        panelEvent.SetActive(false);
    }
    /// <summary>
    /// Only reachable while the house(4) or house(5) coroutine that showed the enter button is
    /// still waiting. It hides that button and shows the wait panel for five seconds. The earlier
    /// coroutine, finishing first, re-enables the house button while the panel is still up.
    /// </summary>
    IEnumerator houseTime(byte i)
    {
        if (i == 4)
        {
            btnHouse4.enabled = false;
            btnEnter4.SetActive(false);
            panelHouse4.SetActive(true);
            yield return new WaitForSeconds(5);
            panelHouse4.SetActive(false);
        }
        if (i == 5)
        {
            btnHouse5.enabled = false;
            btnEnter5.SetActive(false);
            panelHouse5.SetActive(true);
            yield return new WaitForSeconds(5);
            panelHouse5.SetActive(false);
        }
    }
    /// <summary>
    /// Disabling the house button during the window stops repeated clicks from starting overlapping
    /// coroutines for the same house. A value of i outside 1 to 5 does nothing.
    /// </summary>
    IEnumerator house(byte i)
    {
        if (i == 1)
        {
            btnHouse1.enabled = false;
            btnEnter1.SetActive(true);
            yield return new WaitForSeconds(5);
            btnEnter1.SetActive(false);
            btnHouse1.enabled = true;
        }
        if (i == 2)
        {
            btnHouse2.enabled = false;
            btnEnter2.SetActive(true);
            yield return new WaitForSeconds(5);
            btnEnter2.SetActive(false);
            btnHouse2.enabled = true;
        }
        if (i == 3)
        {
            btnHouse3.enabled = false;
            btnEnter3.SetActive(true);
            yield return new WaitForSeconds(5);
            btnEnter3.SetActive(false);
            btnHouse3.enabled = true;
        }
        if (i == 4)
        {
            btnHouse4.enabled = false;
            btnEnter4.SetActive(true);
            yield return new WaitForSeconds(5);
            btnEnter4.SetActive(false);
            btnHouse4.enabled = true;
        }
        if (i == 5)
        {
            btnHouse5.enabled = false;
            btnEnter5.SetActive(true);
            yield return new WaitForSeconds(5);
            btnEnter5.SetActive(false);
            btnHouse5.enabled = true;
        }
    }
    /// <summary>
    /// Shows a message for one second. Overlapping calls share one panel, so the first to finish
    /// hides it.
    /// </summary>
    IEnumerator notice(string notice)
    {
        txtNotice.text = notice;
        panelNotice.SetActive(true);
        yield return new WaitForSeconds(1);
        panelNotice.SetActive(false);
    }

}
