/*
 * Keeps only the items of a vertical scroll view near the visible window switched on. Each grid
 * child's first child is toggled whenever the scroll position moves far enough to change which
 * items are in view. The grid is the scroll view's first child. The work happens in the ScrollRect
 * value-changed listener added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrollViewOptim : MonoBehaviour {
    public int showCount = 3;
    private ScrollRect scrollRect;
    private int lastChangeCount = 0;
    private int childCount;
    private int deltaCount;

    private Transform grid;

	// Use this for initialization
	void Start () {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener(OnValueChanged);

        grid = transform.GetChild(0);
    }

    private void OnValueChanged(Vector2 pos) {
        float v = pos.y;
        if (v > 1f) {
            v = 1f;
        }
        if (v < 0f) {
            v = 0f;
        }

        childCount = grid.childCount;
        deltaCount = childCount - showCount;

        // changeCount counts items scrolled past from the top, because vertical position 1 is the
        // top. With 10 children and showCount 3, v = 0.4 gives RoundToInt(7 × 0.6) = 4, so from =
        // 5 and to = 7.
        int changeCount = Mathf.RoundToInt(deltaCount * (1f - v));

        // lastChangeCount starts at 0, so nothing is toggled until the scroll first moves the
        // window away from the top.
        if (lastChangeCount == changeCount)
            return;

        lastChangeCount = changeCount;

        int from = 1 + changeCount;
        int to = from + showCount - 1;

        for (int i = 0; i < childCount; i++) {
            

            // The active range runs from two items before from up to to. In the example above,
            // indices 3 through 7 are shown and all others are hidden.
            if (i >= from - 2 && i <= to) {
                grid.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else {
                grid.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }

        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
