// Own enum: the login types, valued as the int codes stored in UserData.LoginType and RegisteredLoginTypes (Social is the Facebook login).
public enum LoginTypes
{
	None = -1,
	GC = 0,
	Facebook = 1,
	Guest = 3,
	Social = Facebook
}
