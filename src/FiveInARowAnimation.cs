/// <summary>
///     Five kind notification animation.
/// </summary>
public class FiveInARowAnimation : NotificationAnimation
{
}
