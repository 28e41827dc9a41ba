#region

using UnityEngine;

#endregion

/// <summary>
///     The notification animation component.
///     This is a base class for all other notifier animations.
/// </summary>
public class NotificationAnimation : MonoBehaviour
{
    #region Public data.

    /// <summary>
    ///     The notification root.
    /// </summary>
    public GameObject NotificationRoot;

    /// <summary>
    ///     The particle systems in child.
    /// </summary>
    public ParticleSystem[] ParticleSystems;

    #endregion

    #region Unity methods.

    /// <summary>
    ///     Called when scene starts.
    /// </summary>
    public virtual void Start()
    {
    }

    /// <summary>
    ///     Called when scene updates.
    /// </summary>
    public virtual void Update()
    {
    }

    #endregion

    #region Public methods.

    /// <summary>
    ///     Plays the notification.
    /// </summary>
    public virtual void PlayNotification()
    {
        NotificationRoot.gameObject.SetActive(true);
        if (GameManager.CurrentGameState == GameState.Slot && SlotManager.CurrentSlot == SlotNames.Zeus)
        {
            NotificationRoot.gameObject.transform.localScale = Vector3.one;
            Camera cam = FindObjectOfType<Camera>();
            Vector3 bottomLeft = cam.ViewportToWorldPoint(Vector3.zero);
            Vector3 topRight = cam.ViewportToWorldPoint(Vector3.one);
            NotificationRoot.transform.position = bottomLeft + (topRight - bottomLeft) / 2;
        }
        PlayParticles();
    }

    /// <summary>
    ///     Plays the particles.
    /// </summary>
    protected virtual void PlayParticles()
    {
        foreach (ParticleSystem triggerParticleSystem in ParticleSystems)
        {
            triggerParticleSystem.Play();
        }
    }

    /// <summary>
    ///     Stops the notification.
    /// </summary>
    public virtual void StopNotification()
    {
        NotificationRoot.gameObject.SetActive(false);
    }

    #endregion
}
