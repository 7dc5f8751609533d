/*
 * Keeps a five-slot history of head sprites and reveals follow-up buttons at random. Clicking a
 * button draws a random number; ActiveBtn loads the head sprite with that number into the newest
 * history slot and, for 2 to 4, shows the button and image with that number. btn2 and btn3 hide
 * themselves after drawing, and btn4 only hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrHouse1 : MonoBehaviour
{
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;
    public GameObject btn4;
    public Image img1;
    public Image img2;
    public Image img3;
    public Image img4;

    public Image imgGet1;
    public Image imgGet2;
    public Image imgGet3;
    public Image imgGet4;
    public Image imgGet5;

    private Sprite sp;
    // Start is called before the first frame update
    void Start()
    {
        btn1.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Unity's integer Random.Range excludes the upper bound, so i is 1 or 2: a 1 only
            // records a sprite, and a 2 also reveals btn2.
            int i = Random.Range(1, 3);
            ActiveBtn(i);
        });

        btn2.GetComponent<Button>().onClick.AddListener(() =>
        {
            // i is 1, 2 or 3. ActiveBtn runs before the hide below, so drawing 2 still leaves btn2
            // hidden.
            int i = Random.Range(1, 4);
            ActiveBtn(i);
            btn2.SetActive(false);
            img2.enabled = false;
        });

        btn3.GetComponent<Button>().onClick.AddListener(() =>
        {
            // i is 2, 3 or 4.
            int i = Random.Range(2, 5);
            ActiveBtn(i);
            btn3.SetActive(false);
            img3.enabled = false;
        });

        btn4.GetComponent<Button>().onClick.AddListener(() =>
        {
            btn4.SetActive(false);
            img4.enabled = false;
        });
    }
    /// <summary>
    /// The number is both the sprite name and the choice of which button to show; a 1 records a
    /// sprite and reveals nothing.
    /// </summary>
    void ActiveBtn(int btn)
    {
        Get(btn.ToString());

        if (btn == 2)
        {
            btn2.SetActive(true);
            img2.enabled = true;
        }
        if (btn == 3)
        {
            btn3.SetActive(true);
            img3.enabled = true;
        }
        if (btn == 4)
        {
            btn4.SetActive(true);
            img4.enabled = true;
        }
    }
    void Get(string get)
    {
        sp = Resources.Load<Sprite>("Images/ninja/head/" + get);
        // Shifting from the oldest slot upward lets each slot copy its neighbour before that
        // neighbour is overwritten; imgGet5's previous sprite is dropped.
        imgGet5.sprite = imgGet4.sprite;
        imgGet4.sprite = imgGet3.sprite;
        imgGet3.sprite = imgGet2.sprite;
        imgGet2.sprite = imgGet1.sprite;
        imgGet1.sprite = sp;
    }
}
