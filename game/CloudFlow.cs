/*
 * Scrolls the renderer's main texture horizontally; the offset is game time times m_SpeedU, moving
 * 0.1 per second by default.
 */
using UnityEngine;

public class CloudFlow : MonoBehaviour
{
    public float m_SpeedU = 0.1f;
    
    void Update()
    {
        float _offsetU = Time.time * m_SpeedU;

        if (this.GetComponent<Renderer>()) 
        {
            this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(_offsetU, 0);
        }
    }
}
