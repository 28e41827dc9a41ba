// Own enum: the animation state of the leprechaun in the Patrick bonus stage (Start is the first, default state).
public enum LeprekonState
{
	Start,
	Idle,
	Tricks
}
