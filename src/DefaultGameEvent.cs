/*
 * Game event that does nothing and finishes one frame after it starts.
 */
using System.Collections;

public class DefaultGameEvent: GameEvent {
    public override void StartEvent () {
        OnStart();
    }

    public override IEnumerable NextFrame () {
        yield return null;
        OnFinish();
    }
}
