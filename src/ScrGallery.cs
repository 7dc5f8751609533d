/*
 * Fills two scrollable sprite grids once at startup and wires two buttons that switch which grid
 * is shown. Start calls load before attaching the listeners; each grid clones a template image for
 * every numbered sprite under its Resources folder and moves its own cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrGallery : MonoBehaviour
{
    public GameObject btnNinja;
    public GameObject btnEquip;
    public GameObject panelNinja;
    public GameObject panelEquip;
    public Transform panel;
    public Transform panel2;
    public Image item;
    public Image item2;
    public Text txtName;
    public Text txtName2;

    /// <summary>
    /// Cursor for the first grid: x0,y0 are the template's start position and x,y the next cell.
    /// </summary>
    float x0, y0, x, y;
    float x02, y02, x2, y2;
    Sprite sp;

    private void Start()
    {
        load();
        btnNinja.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnNinja.SetActive(false);
            btnEquip.SetActive(true);
            panelNinja.SetActive(true);
            panelEquip.SetActive(false);
        });
        btnEquip.GetComponent<Button>().onClick.AddListener(() =>
        {
            btnNinja.SetActive(true);
            btnEquip.SetActive(false);
            panelNinja.SetActive(false);
            panelEquip.SetActive(true);
        });
    }
    public void load()
    {
        x0 = item.transform.position.x;
        y0 = item.transform.position.y;
        x = x0;
        y = y0;
        // After placing an index divisible by 4 the cursor wraps to a new row, so rows run 69–72,
        // 73–76 and so on, four cells each.
        for (int i = 69; i < 177; i++)
        {
            // The label is set before cloning, so a clone whose hierarchy holds it copies the
            // current number; it is cleared after the loop.
            txtName.text = i + "";
            Image newItem = Instantiate(item);
            newItem.transform.SetParent(panel.transform, false);
            newItem.transform.position = new Vector2(x,y);
            sp = Resources.Load<Sprite>("Images/ninja/head/" + i);
            newItem.sprite = sp;
            if (i % 4 == 0)
            {
                x = x0;
                y -= 150f;
            }
            else
            {
                x += 150f;
            }
        }
        txtName.text = "";
        // Height is the downward travel plus 200; here 27 wraps (72 to 176) give 4050 + 200 =
        // 4250.
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (y0 - y) + 200);
        x02 = item2.transform.position.x;
        y02 = item2.transform.position.y;
        x2 = x02;
        y2 = y02;
        for (int i = 17; i < 80; i++)
        {
            txtName2.text = i + "";
            Image newItem = Instantiate(item2);
            newItem.transform.SetParent(panel2.transform, false);
            newItem.transform.position = new Vector2(x2, y2);
            sp = Resources.Load<Sprite>("Images/equip/" + i);
            newItem.sprite = sp;
            if (i % 4 == 0)
            {
                x2 = x02;
                y2 -= 150f;
            }
            else
            {
                x2 += 150f;
            }
        }
        txtName2.text = "";
        // With 15 wraps (20 to 76) this is 2250 + 200 = 2450.
        panel2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (y02 - y2) + 200);
    }
    
}
