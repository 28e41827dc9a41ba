/*
 * Base for queued game events: StartEvent marks the event active, the queue advances NextFrame one
 * step per frame, and InterruptEvent only raises a flag that subclasses may poll.
 */
using System;
using System.Collections;

public abstract class GameEvent {
    public bool IsActive { get; set; }
    public bool IsInterrupted { get; set; }

    public event Action Start;
    public event Action Finish;
    public event Action Update;
    public event Action Interrupt;

    protected GameEvent() {
    }

    public virtual void StartEvent() {
        OnStart();
    }

    /// <summary>
    /// Default lifetime: fires Update, waits one frame, then finishes.
    /// </summary>
    public virtual IEnumerable NextFrame() {
        OnUpdate();
        yield return null;
        OnFinish();
    }

    public virtual void InterruptEvent() {
        OnInterrupt();
    }

    protected void OnStart() {
        IsActive = true;
        if (Start != null)
            Start();
    }

    /// <summary>
    /// Finish subscribers run while IsActive is still true.
    /// </summary>
    protected void OnFinish() {
        if (Finish != null)
            Finish();
        IsActive = false;
    }

    protected void OnUpdate() {
        if (Update != null)
            Update();
    }

    protected void OnInterrupt() {
        if (Interrupt != null)
            Interrupt();
        IsInterrupted = true;
    }
}
