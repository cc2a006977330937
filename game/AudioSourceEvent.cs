/*
 * Watches the AudioSource on the same GameObject every frame, firing the start callbacks once when
 * it begins playing and the end callbacks once when it stops afterwards. OnEnable clears both
 * flags, so each enable cycle reports at most one start and one end, and callbacks receive this
 * GameObject.
 */
using System;
using UnityEngine;

public class AudioSourceEvent : MonoBehaviour
{
    private Action<UnityEngine.Object> startEvent;
    private Action<UnityEngine.Object> endEvent;

    private AudioSource audioSource;
    private bool isStart;
    private bool isEnd;
    void Awake()
    {
        audioSource = this.GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        isStart = false;
        isEnd = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStart && audioSource.isPlaying)
        {
            if (startEvent != null)
            {
                startEvent(this.gameObject);
            }

            isStart = true;
        }
        
        // Requiring isStart means a source that never plays never fires the end callbacks.
        if(!isEnd && !audioSource.isPlaying && isStart)
        {
            if(endEvent != null)
            {
                endEvent(this.gameObject);
            }
            isEnd = true;
        }
    }

    public void AddStartEvent(Action<UnityEngine.Object> func)
    {
        startEvent += func;
    }

    /// <summary>
    /// Unlike AddStartEvent, this replaces every previously added callback; passing null clears
    /// them.
    /// </summary>
    public void SetStartEvent(Action<UnityEngine.Object> func)
    {
        startEvent = func;
    }

    public void AddEndEvent(Action<UnityEngine.Object> func)
    {
        endEvent += func;
    }

    public void SetEndEvent(Action<UnityEngine.Object> func)
    {
        endEvent = func;
    }
}
