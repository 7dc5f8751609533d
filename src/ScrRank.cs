/*
 * Fills a ranking panel and a plunder panel from a single server result, then lets two tab buttons
 * switch between them. Rows are copied in order into two 21-slot arrays of names and details. Slot
 * 0 is the player's own entry, slots 1 to 10 form the level ranking, and slots 11 to 20 form the
 * plunder list. Each tab button hides itself and shows the other, so only the button for the
 * hidden panel is visible.
 */
using System.Data;
using UnityEngine;
using UnityEngine.UI;
using ConnectSv;

public class ScrRank : MonoBehaviour
{
    public GameObject btnRank;
    public GameObject btnPlunder;
    public GameObject panelRank;
    public GameObject panelPlunder;

    public Text txtMyRank;
    public Text txtRank1;
    public Text txtRank2;
    public Text txtRank3;
    public Text txtRank4;
    public Text txtRank5;
    public Text txtRank6;
    public Text txtRank7;
    public Text txtRank8;
    public Text txtRank9;
    public Text txtRank10;

    public Text txtMyRank2;
    public Text txtRank12;
    public Text txtRank22;
    public Text txtRank32;
    public Text txtRank42;
    public Text txtRank52;
    public Text txtRank62;
    public Text txtRank72;
    public Text txtRank82;
    public Text txtRank92;
    public Text txtRank102;

    /// <summary>
    /// Slots with no matching row stay null and show as empty text in the concatenated lines.
    /// </summary>
    private string[] arrName = new string[21];
    private string[] arrDetail = new string[21];
    private DataTable dt = null;
    /// <summary>
    /// Write position into both arrays. It is advanced once per row and not reset, since Start runs
    /// once.
    /// </summary>
    private int i = 0;

    // Start is called before the first frame update
    void Start()
    {
        // If the call returns null, the loop is skipped and every label shows only its fixed
        // separator text.
        dt = Connect.Exec3("EXECUTE dbo.P3RankTest");
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                arrName[i] = dr["Name"].ToString();
                arrDetail[i] = dr["Detail"].ToString();
                i++;
            }
        }
        txtMyRank.text = arrName[0];
        // Ranking lines read "name - Lv: detail", so detail is shown as the level for slots 1 to
        // 10.
        txtRank1.text = arrName[1] + " - Lv: " + arrDetail[1];
        txtRank2.text = arrName[2] + " - Lv: " + arrDetail[2];
        txtRank3.text = arrName[3] + " - Lv: " + arrDetail[3];
        txtRank4.text = arrName[4] + " - Lv: " + arrDetail[4];
        txtRank5.text = arrName[5] + " - Lv: " + arrDetail[5];
        txtRank6.text = arrName[6] + " - Lv: " + arrDetail[6];
        txtRank7.text = arrName[7] + " - Lv: " + arrDetail[7];
        txtRank8.text = arrName[8] + " - Lv: " + arrDetail[8];
        txtRank9.text = arrName[9] + " - Lv: " + arrDetail[9];
        txtRank10.text = arrName[10] + " - Lv: " + arrDetail[10];

        // The plunder panel shows the player's detail alone for slot 0 and "name - detail" for
        // slots 11 to 20, with no level prefix.
        txtMyRank2.text = arrDetail[0];
        txtRank12.text = arrName[11] + " - " + arrDetail[11];
        txtRank22.text = arrName[12] + " - " + arrDetail[12];
        txtRank32.text = arrName[13] + " - " + arrDetail[13];
        txtRank42.text = arrName[14] + " - " + arrDetail[14];
        txtRank52.text = arrName[15] + " - " + arrDetail[15];
        txtRank62.text = arrName[16] + " - " + arrDetail[16];
        txtRank72.text = arrName[17] + " - " + arrDetail[17];
        txtRank82.text = arrName[18] + " - " + arrDetail[18];
        txtRank92.text = arrName[19] + " - " + arrDetail[19];
        txtRank102.text = arrName[20] + " - " + arrDetail[20];

        // Switching back to the ranking tab hides plunder and shows ranking. The plunder tab below
        // does the reverse.
        btnRank.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnRank.SetActive(false);
            btnPlunder.SetActive(true);
            panelPlunder.SetActive(false);
            panelRank.SetActive(true);
        });

        btnPlunder.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnPlunder.SetActive(false);
            btnRank.SetActive(true);
            panelRank.SetActive(false);
            panelPlunder.SetActive(true);
        });
    }
}
