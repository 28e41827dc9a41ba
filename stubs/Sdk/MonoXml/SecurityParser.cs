// Stand-in for the Mono.Xml namespace (SecurityParser): LoginPage.cs imports Mono.Xml but calls nothing in it, so this only gives the namespace a member.

namespace Mono.Xml
{
	public class SecurityParser
	{
	}
}
