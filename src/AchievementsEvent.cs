/*
 * Shows the achievements popup for the given type and level, passing itself to
 * AchievementsManager, and ends the queue slot within one frame.
 */
using System.Collections;

public class AchievementsEvent : GameEvent {
    public readonly AchievementsType Type;
    public readonly int Level;
    
    public AchievementsEvent(AchievementsType type, int level) {
        Type = type;
        Level = level;
    }

    public override void StartEvent() {
        OnStart();
        AchievementsManager.ShowAchievementsPopup(Type, Level, this);
    }

    public override IEnumerable NextFrame() {
        // A still-active event yields one frame before finishing, and one already cleared finishes
        // on the first step.
        if (IsActive) {
            IsActive = false;
            yield return null;
        }
        OnFinish();
    }
}
