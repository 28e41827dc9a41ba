/// <summary>
///     Bonus game notification.
/// </summary>
public class BonusGameAnimation : NotificationAnimation
{
   
}
