// Launch: the version check and its maintenance, must-update and unreachable branches.
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void VersionCheckTakesTheServerAddressAndShowsTheLoginButtons()
	{
		// Only the launch runs here, with no login.
		Launch();
		// The version check stores the server's BaseUrl as ServerIP.
		Assert.Equal(Server.BaseUrl, UserData.ServerIP);
		Assert.Equal(UserData.LoginPageName, UserData.LevelName);
		Assert.True(LoginPage.Instance.GuestButton.activeSelf);
		Assert.True(LoginPage.Instance.FacebookButton.activeSelf);
	}

	[Fact]
	public void MaintenanceCountsDownAndRetryReloadsTheLoginPage()
	{
		Server.Maintenance = true;
		Launch();
		MaintenancePopup popup = Engine.FindComponents(typeof(MaintenancePopup)).Cast<MaintenancePopup>().Single();
		// The countdown starts near one hour, so it reads 01:00:00 or, a few seconds later,
		// 00:59:5x.
		Assert.Matches(@"^00:59:5\d|^01:00:00$", popup.TimeLeft.text);
		Assert.False(LoginPage.Instance.GuestButton.activeSelf);
		Do("click MaintenancePopup.Retry");
		// LoginPage is logged once at launch and once more by Retry.
		Assert.Equal(2, Screen.Split('\n').Count(line => line == "[scene] LoginPage"));
	}

	[Fact]
	public void MustUpdateShowsTheUpdatePopupWhoseButtonOpensTheStore()
	{
		Server.MustUpdate = true;
		Launch();
		Assert.Contains("[label] Title: New version", Screen);
		Do("click NewUpdatePopup.UpdateButton");
		Assert.Contains("[url] https://store.example/app/slots-update", Screen);
		// There is no login/init request, because the must-update branch stops before login.
		Assert.Empty(Server.Requests.Named("api/login/init"));
	}

	[Fact]
	public void UnreachableVersionFileShowsServerNotRespondingAndNoLogin()
	{
		// The server is stopped before launch, so the version file cannot be fetched.
		Server.Stop();
		Launch();
		Assert.Contains("[label] Title: Server not responding", Screen);
		Assert.False(UserData.InstanceCheckDone);
		Assert.False(LoginPage.Instance.GuestButton.activeSelf);
	}
}
