/*
 * Shows exactly one of two background objects, chosen by csgActive at start. When csgGo is shown,
 * it is moved to the last sibling position so it draws above its siblings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwitchBg : MonoBehaviour {

    public GameObject csgGo;
    public GameObject mmgjGo;
    public bool csgActive = false;
    public int platformData = 1;
	
	void Start () {
        csgGo.SetActive(csgActive);
        mmgjGo.SetActive(!csgActive);
        if (csgActive)
        {
            csgGo.transform.SetAsLastSibling();
        }
	}
}
