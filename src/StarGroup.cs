/*
 * Shows a star count either as up to five separate star objects or, above five, as a single
 * multi-star graphic with an "x" count label. SetCount does nothing when the count has not
 * changed. Because the cached count starts at -1, the first call with any value from 0 up always
 * redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarGroup : MonoBehaviour
{
    private const int MAX_STAR = 5;
    public GameObject multStars;
    public UILabel count;
    private bool init;
    public GameObject noramls;
    public GameObject[] stars;
    int currentCount = -1;
    List<GameObject> list = new List<GameObject>();
    private void Start()
    {
        if (!init)
        {
            init = true;
        }
    }

    public void SetCount(int starCount)
    {
        if (currentCount == starCount)
            return;
        // Clear hides every entry in stars, not only the first five.
        Clear();
        currentCount = starCount;

        if (currentCount > MAX_STAR)
        {
            NGUITools.SetActive(noramls, false);
            NGUITools.SetActive(multStars, true);
            NGUITools.SetActive(count.gameObject, true);
            // For example, a count of 7 shows "x7".
            count.text = "x" + currentCount.ToString();
        }
        else
        {
            NGUITools.SetActive(multStars, false);
            NGUITools.SetActive(noramls, true);
            NGUITools.SetActive(count.gameObject, false);
            // For example, 3 lights stars 0 to 2 and the next loop hides 3 and 4. A negative count
            // lights none and hides all five, so stars needs at least five entries.
            for (int i = 0; i < currentCount; i++)
            {
                GameObject go = stars[i];
                NGUITools.SetActive(go, true);
            }
            for (int i = Mathf.Max(currentCount, 0); i < MAX_STAR; i++)
            {
                GameObject go = stars[i];
                NGUITools.SetActive(go, false);
            }
        }

    }

    private void Clear()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            GameObject go = stars[i];
            NGUITools.SetActive(go, false);
        }
    }
}
