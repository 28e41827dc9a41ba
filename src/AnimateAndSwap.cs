/*
 * Game event that plays an icon sound and animates the special icon on each of the five reels.
 * Once no icon is animating, it replaces each of those icons with the spin result's symbol at the
 * same reel and row, and then ends.
 */
using System.Collections;

public class AnimateAndSwap: GameEvent {
    private readonly SpinResult _spinResult;

    public AnimateAndSwap (SpinResult spinResult) {
        _spinResult = spinResult;
    }

    public override void StartEvent () {
        OnStart();
        SlotSoundManager.Instance.PlayIcon(10, 1);
        for (var i = 0; i < 5; i++) {
            // A value of -1 marks a reel with no special icon; the drawers index rows one higher
            // than specialPositions, hence the + 1.
            if (_spinResult.specialPositions[i, 0] != -1) {
                // Bring-forward and fall-back only happen when the current drawer is a
                // FaraohGraphicsDrawer.
                var faraohGraphicsDrawer = GraphicsDrawerBase.Instance as FaraohGraphicsDrawer;
                if (faraohGraphicsDrawer != null) {
                    faraohGraphicsDrawer.IconBringForward(i, _spinResult.specialPositions[i, 0] + 1);
                }
                GraphicsDrawerBase.Instance.AnimateIcon(i, _spinResult.specialPositions[i, 0] + 1);
            }
        }
    }

    public override IEnumerable NextFrame () {
        while (IsActive) {
            var checkIfStillAnimating = GraphicsDrawerBase.Instance.IsIconsAnimating();
            // The swap waits until animation stops; clearing IsActive lets the loop exit after
            // this frame's yield and reach OnFinish.
            if (!checkIfStillAnimating) {
                for (var i = 0; i < 5; i++) {
                    if (_spinResult.specialPositions[i, 0] != -1) {
                        var faraohReelDrawer = GraphicsDrawerBase.Instance.ReelDrawers[i] as FaraohReelDrawer;
                        if (faraohReelDrawer != null) {
                            faraohReelDrawer.ReplaceSpecificIcon(_spinResult.specialPositions[i, 0] + 1, _spinResult.rails[i, _spinResult.specialPositions[i, 0]]);
                        }
                    }
                }
                var faraohGraphicsDrawer = GraphicsDrawerBase.Instance as FaraohGraphicsDrawer;
                if (faraohGraphicsDrawer != null) {
                    faraohGraphicsDrawer.IconsFallBack();
                }
                IsActive = false;
            }
            yield return null;
        }
        OnFinish();
    }
}
