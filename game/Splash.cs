/*
 * Runs a timed splash. After splashTime seconds it hides Canvas/Panel, and after splashTime plus
 * wordTime it loads scene index 1 and clears LuaHelper.Close. The two flags make each action
 * happen once even though Update keeps running.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
    public float splashTime = 0.3f;
    public float wordTime = 1.5f;

    private float initTime;
    private float totalTime;

    private bool panelHidden;
    private bool levelLoaded;

    void Start () {
        initTime = 0.0f;
        totalTime = splashTime + wordTime;
    }
	
	void Update () {
        initTime += Time.deltaTime;

        if (initTime >= splashTime && panelHidden == false) {
            panelHidden = true;
            GameObject.Find("Canvas/Panel").SetActive(false);
        }

        if (initTime >= totalTime && levelLoaded == false) {
            levelLoaded = true;
            Application.LoadLevel(1);
            LuaHelper.Close = false;
        }
    }
}
