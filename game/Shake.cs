using UnityEngine;

/// <summary>
/// While isOn, each frame moves the object within +-move and turns it within +-rotate degrees around
/// where it started; after time seconds it is put back and isOn turns off. Turned off early, it is put back too.
/// </summary>
public class Shake : MonoBehaviour
{
    public bool isOn;
    public Vector3 move;
    public Vector3 rotate;
    public float time;

    private bool shaking;
    private float elapsed;
    private Vector3 startPosition;
    private Vector3 startAngles;

    void Update()
    {
        if (!isOn)
        {
            if (shaking)
            {
                PutBack();
            }
            return;
        }
        if (!shaking)
        {
            shaking = true;
            elapsed = 0;
            startPosition = transform.localPosition;
            startAngles = transform.localEulerAngles;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            PutBack();
            isOn = false;
            return;
        }
        transform.localPosition = startPosition + Offset(move);
        transform.localEulerAngles = startAngles + Offset(rotate);
    }

    private void PutBack()
    {
        transform.localPosition = startPosition;
        transform.localEulerAngles = startAngles;
        shaking = false;
    }

    private static Vector3 Offset(Vector3 range)
    {
        return new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));
    }
}
