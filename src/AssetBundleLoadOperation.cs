/*
 * Loading operations that a coroutine can yield directly. MoveNext returns true while IsDone is
 * false, so the coroutine waits frame by frame until the operation reports done, and Current is
 * always null. The simulation subclasses report done at once and return false from Update.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public abstract class AssetBundleLoadOperation : IEnumerator
{
    public object Current {
        get  {
            return null;
        }
    }

    /// <summary>
    /// The coroutine waits as long as this returns true, so an IsDone that never returns true
    /// blocks it indefinitely.
    /// </summary>
    public bool MoveNext ()    {
        return !IsDone ();
    }

    public void Reset ()    {
    }

    abstract public bool Update ();
    abstract public bool IsDone ();
}

// Loads a level in editor simulation mode
public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
    public AssetBundleLoadLevelSimulationOperation ()    {
    }

    public override bool Update()    {
        return false;
    }

    public override bool IsDone()    {
        return true;
    }
}

// Base class for all asset operations
abstract public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    abstract public T GetAsset<T>() where T : UnityEngine.Object;
}

// Returns a preset object in simulation mode
public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
    UnityEngine.Object m_SimulatedObject;

    public AssetBundleLoadAssetOperationSimulation (UnityEngine.Object simulatedObject)   {
        m_SimulatedObject = simulatedObject;
    }

    override public T GetAsset<T>()    {
        // The as-cast returns null when the preset object is not of type T, and it never throws.
        return m_SimulatedObject as T;
    }

    public override bool Update()    {
        return false;
    }

    public override bool IsDone()    {
        return true;
    }
}
