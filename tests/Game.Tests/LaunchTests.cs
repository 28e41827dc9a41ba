// J1 launch: the version check, its maintenance, must-update and unreachable branches.
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void VersionCheckTakesTheServerAddressFromTheVersionFile()
	{
		Launch();
		Assert.Equal(Server.BaseUrl, UserData.ServerIP);
		Assert.True(UserData.InstanceCheckDone);
	}
}
