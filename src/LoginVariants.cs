// Own enum: the login variants of the Facebook-login error popup; its values are those of LoginTypes.
namespace Common.Utils
{
	public enum LoginVariants
	{
		Social = (int)LoginTypes.Social
	}
}
