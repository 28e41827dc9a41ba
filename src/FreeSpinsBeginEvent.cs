/// <summary>
/// Switches the GUI into free-spin mode: free-spin sprite, darkened background, visible spin
/// counter, and the drawer's animation time set to the free-spins value.
/// </summary>
public class FreeSpinsBeginEvent : GameEvent
{
    #region Constructors

    public FreeSpinsBeginEvent()
    {
        
    }

    #endregion

    #region Methods

    public override void StartEvent()
    {
        SlotGui.Instance.SetFreeSpinSprite();
        SlotGui.Instance.DarkenFSBG();
        SlotGui.Instance.GUI_FreeSpinsCountLabel.gameObject.SetActive(true);
        GraphicsDrawerBase.TimeAnimated = GraphicsDrawerBase.FreeSpinsValue;
    }

    #endregion
}
