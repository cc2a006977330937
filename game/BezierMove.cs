/*
 * Moves a copy of startGo along a Bezier curve each time the scene object named "Button" is
 * clicked. Reset builds the curve from the current local positions of startGo, fGO, sGO and endGo,
 * then spawns the copy under startGo's parent. Update then moves the copy one step per frame until
 * index passes 50.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BezierMove : MonoBehaviour {

    public GameObject startGo;
    public GameObject endGo;
    public GameObject fGO;
    public GameObject sGO;

    public float random = 10;
    
    private float index = 1;
    private Bezier myBezier;
    private Vector3 startPoint;
    private Vector3 endPoint;

    private GameObject moveGo;

	// Use this for initialization
	void Start () {
        GameObject btn = GameObject.Find("Button");
        btn.GetComponent<Button>().onClick.AddListener(Reset);
    }

    private void Reset() {
        // Removes the copy left by the previous click, so repeated clicks leave only one moving
        // object.
        GameObject.Destroy(moveGo);

        startPoint = startGo.transform.localPosition;
        myBezier = new Bezier(startPoint, fGO.transform.localPosition, sGO.transform.localPosition, endGo.transform.localPosition);
        index = 1;
        moveGo = GameObject.Instantiate(startGo);
        moveGo.transform.SetParent(startGo.transform.parent);
        moveGo.transform.localPosition = startPoint;
        moveGo.transform.localScale = new Vector3(1, 1, 1);
    }

    // Update is called once per frame
    void Update () {
        // Nothing moves until the first click has created moveGo.
        if (moveGo == null) {
            return;
        }

        float s = 0.0004f;
       
        if (index <= 50)
        {
            // The curve time grows with the square of index, so the copy speeds up as it goes:
            // index 1 gives 0.0004, index 25 gives 0.25, and index 50 gives exactly 1.0, after
            // which movement stops at the end point.
            Vector3 p = myBezier.GetPointAtTime(index * index * s);
            index++;

            moveGo.transform.localPosition = p;
        }
        
    }
}
