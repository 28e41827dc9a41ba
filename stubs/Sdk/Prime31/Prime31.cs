// Stand-in for the Prime31 plugin namespace: Shop.cs imports Prime31 but calls nothing in it, so this only gives the namespace a member.

namespace Prime31
{
	public static class Prime31Plugins
	{
	}
}
