using UnityEngine;

public class Splash : MonoBehaviour {
    public float splashTime = 0.3f;
    public float wordTime = 1.5f;

    private float initTime;
    private float totalTime;

    private bool flag;
    private bool flag1;

    void Start () {
        initTime = 0.0f;
        totalTime = splashTime + wordTime;
    }
	
	void Update () {
        initTime += Time.deltaTime;

        if (initTime >= splashTime && flag == false) {
            flag = true;
            GameObject.Find("Canvas/Panel").SetActive(false);
        }

        if (initTime >= totalTime && flag1 == false) {
            flag1 = true;
            Application.LoadLevel(1);
            LuaHelper.Close = false;
        }
    }
}
