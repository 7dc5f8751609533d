/*
 * Horizontal page swiper: while dragging, the panel follows the pointer from its resting position,
 * and on release it eases to the next or previous page if the drag reached the threshold, or back
 * to where it was. panelLocation holds the current page's resting position and changes only when a
 * page change is committed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class Swiper : MonoBehaviour, IDragHandler, IEndDragHandler
{
    private Vector2 panelLocation;
    public float threshold=200f;
    public float easing=.5f;
    public int totalPages=3;
    public int currentPage=1;
    public int widthPage = 720;


    void Start()
    {
        panelLocation = new Vector2(transform.position.x, transform.position.y);
    }


    public void OnDrag(PointerEventData data)
    {
        // Positive when the pointer moved left, toward later pages; dragging past the first or
        // last page leaves the panel still.
        float difference = data.pressPosition.x - data.position.x;
        if(currentPage>1 && difference<0) transform.position = panelLocation - new Vector2(difference, 0);
        if(currentPage<totalPages && difference>0) transform.position = panelLocation - new Vector2(difference, 0);
    }

    public void OnEndDrag(PointerEventData data)
    {
        float difference = data.pressPosition.x - data.position.x;

        // Example: with threshold 200, a 250-unit left drag on page 1 of 3 moves to page 2 with
        // the target shifted by -720. At the last page the target stays at panelLocation, so the
        // panel eases back.
        if (Mathf.Abs(difference) >= threshold)
        {
            Vector2 newLocation = panelLocation;
            if (difference > 0 && currentPage < totalPages)
            {
                currentPage += 1;
                newLocation += new Vector2(-widthPage, 0);
            }
            else if (difference < 0 && currentPage > 1)
            {
                currentPage -= 1;
                newLocation += new Vector2(widthPage, 0);
            }
            StartCoroutine(SmoothMove(transform.position, newLocation, easing));
            panelLocation = newLocation;
        }
        else
        {
            StartCoroutine(SmoothMove(transform.position, panelLocation, easing));
        }
    }

    IEnumerator SmoothMove(Vector2 startpos, Vector2 endpos, float seconds)
    {
        float t = 0f;
        // t grows by deltaTime/seconds, so an easing of 0.5 takes about half a second. SmoothStep
        // clamps t above 1, so the last frame lands exactly on endpos.
        while(t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            transform.position = Vector2.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return null;
        }
    }
}
