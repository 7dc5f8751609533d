/*
 * Fetches the player's profile row once on start through a stored procedure and writes each column
 * as text into its label. The row is also stored in a public static field, so it stays readable
 * after Start.
 */
using System.Data;
using ConnectSv;
using UnityEngine;
using UnityEngine.UI;

public class ScrInfo : MonoBehaviour
{
    public Text txtName;
    public Text txtVip;
    public Text txtID;
    public Text txtLv;
    public Text txtEx;
    public Text txtGold;
    public Text txtDiamond;
    public Text txtEnergy;
    public Text txtBP;
    public Text txtAtkWin;
    public Text txtAtkLose;
    public Text txtDefWin;
    public Text txtDefLose;
    /// <summary>
    /// Because it is static, every instance shares one row, and each Start replaces it. It stays
    /// null before the first Start and after a query that returns nothing.
    /// </summary>
    public static DataRow drInfo;

    void Start()
    {
        drInfo = Connect.Exec2("EXECUTE dbo.P2Info");
        // When no row comes back, every label keeps the text it already had in the scene.
        if (drInfo != null)
        {
            txtName.text = drInfo["Name"].ToString();
            txtVip.text = drInfo["Vip"].ToString();
            txtID.text = drInfo["Id"].ToString();
            txtLv.text = drInfo["Lv"].ToString();
            txtEx.text = drInfo["LvExp"].ToString();
            txtGold.text = drInfo["Gold"].ToString();
            txtDiamond.text = drInfo["Diamond"].ToString();
            txtEnergy.text = drInfo["Energy"].ToString();
            txtBP.text = drInfo["BP"].ToString();
            txtAtkWin.text = drInfo["AtkWin"].ToString();
            txtAtkLose.text = drInfo["AtkLose"].ToString();
            txtDefWin.text = drInfo["DefWin"].ToString();
            txtDefLose.text = drInfo["DefLose"].ToString();
        }
    }
}
