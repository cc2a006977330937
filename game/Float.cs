using UnityEngine;

public class Float : MonoBehaviour
{
    public float init = 40.0f;
    public float add = -55.0f;

    private float posy = 0;
    private float time = 0;
    private Vector3 pos;

    // Use this for initialization
    void Start()
    {
        pos = this.gameObject.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // With init 40 and add -55, height returns to zero at 40/27.5 ≈ 1.45 seconds.
        posy = init * time + 0.5f * add * time * time;
        // Reset before the position is applied, so the landing frame sits on the start.
        if (posy <= 0.0f)
        {
            posy = 0.0f;
            time = 0.0f;
        }
        this.gameObject.transform.localPosition = pos + new Vector3(0.0f, posy, 0.0f);
    }
}
