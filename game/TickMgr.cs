/*
 * Drives registered tick objects from one hidden MonoBehaviour: fixed-step ticks run in
 * FixedUpdate, render ticks in Update and late ticks in LateUpdate. Inst creates the GameObject on
 * demand, Awake records the instance, and Init then allocates the three lists. The lists must
 * exist before any Add, Remove or Contains call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TickMgr : MonoBehaviour
{
    BetterList<ITick> tickList;
    BetterList<ITick> lateUpdateList;
    BetterList<IRenderTick> renderTickList;
    float lastUpdateTime, deltaTime;
    private int count = 0;

    private static TickMgr _inst;
    public static TickMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                // AddComponent runs Awake immediately, which sets _inst; Init follows so the lists
                // are ready before Inst returns.
                _inst = new GameObject("TickMgr").AddComponent<TickMgr>();
                _inst.Init();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Like the other Add methods, this ignores a tick that is already present, so each object is
    /// updated at most once per frame per list.
    /// </summary>
    public void AddLateUpdate(ITick tick)
    {
        if (lateUpdateList.Contains(tick))
            return;
        lateUpdateList.Add(tick);
    }

    public void AddTick(ITick tick)
    {
        if (!tickList.Contains(tick))
            tickList.Add(tick);
    }

    public void RemoveTick(ITick tick)
    {
        if (tickList.Contains(tick))
            tickList.Remove(tick);
    }

    /// <summary>
    /// Checks only the fixed-step list, not the late or render lists.
    /// </summary>
    public bool Contains(ITick tick)
    {
        return tickList.Contains(tick);
    }

    public void AddRenderTick(IRenderTick tick)
    {
        if (!renderTickList.Contains(tick))
            renderTickList.Add(tick);
    }

    public void RemoveRenderTick(IRenderTick tick)
    {
        if (renderTickList.Contains(tick))
            renderTickList.Remove(tick);
    }

    public bool ContainsRenderTick(IRenderTick tick)
    {
        return renderTickList.Contains(tick);
    }

    private void FixedUpdate()
    {
        lastUpdateTime = Time.time - lastUpdateTime;

        deltaTime = Time.fixedDeltaTime;
        foreach (var tick in tickList)
        {
            if (tick != null)
                tick.Update(1, deltaTime);
        }
    }

    private void Update()
    {
        deltaTime = Time.deltaTime;
        // Counts the whole fixed steps this frame covers, truncated. A 0.05 s frame with a 0.02 s
        // fixed step gives 2, and a frame shorter than the fixed step gives 0.
        count = (int)(deltaTime / Time.fixedDeltaTime);
        foreach (var tick in renderTickList)
        {
            tick.Update(count, deltaTime);
        }
    }

    private void LateUpdate()
    {
        foreach (var tick in lateUpdateList)
        {
            if (tick != null)
                tick.Update(1, 0);
        }
    }

    private void Awake()
    {
        lastUpdateTime = Time.time;

        _inst = this;
    }

    public void Init()
    {
        tickList = new BetterList<ITick>();
        lateUpdateList = new BetterList<ITick>();
        renderTickList = new BetterList<IRenderTick>();
    }

}
