// Own enum: another name used for the login types; its values are those of LoginTypes.
public enum LoginType
{
	Guest = (int)LoginTypes.Guest
}
