// The settings kept between sessions in playerData.dat (UserData.SaveUserData / LoadUserData) and Language.dat (LocalizationSettings), and what a missing or unreadable file gives.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UserDataTests : GameTest
{
	[Fact]
	public void SavedSettingsAndLanguageComeBack()
	{
		// A fixed timestamp lets the reloaded value be compared exactly.
		DateTime sent = new DateTime(2024, 5, 6, 7, 8, 9);
		UserData.LoginType = 3;
		UserData.SoundOn = true;
		UserData.MusicOn = true;
		UserData.AppRated = true;
		UserData.LoadedSlots = new List<int> { 1, 4 };
		UserData.FriendCoinSent = new Dictionary<string, DateTime> { { "friend", sent } };
		UserData.LobbyCamPos = new Vector2(3f, -2f);
		LocalizationSettings.CurrentLanguage = LocalizationSettings.FindByLanguage(Language.Ger);
		UserData.SaveUserData(1001);
		LocalizationSettings.SaveLanguage();

		// Every value is changed to something different from what was saved, so the asserts below
		// can pass only if LoadUserData restores them from the file.
		UserData.LoginType = -1;
		UserData.SoundOn = false;
		UserData.MusicOn = false;
		UserData.AppRated = false;
		UserData.LoadedSlots = new List<int>();
		UserData.FriendCoinSent = new Dictionary<string, DateTime>();
		UserData.LobbyCamPos = Vector2.zero;
		LocalizationSettings.CurrentLanguage = LocalizationSettings.FindByLanguage(Language.Eng);

		Assert.True(UserData.LoadUserData());
		Assert.Equal(3, UserData.LoginType);
		Assert.True(UserData.SoundOn);
		Assert.True(UserData.MusicOn);
		Assert.True(UserData.AppRated);
		Assert.Equal(new[] { 1, 4 }, UserData.LoadedSlots);
		Assert.Equal(sent, UserData.FriendCoinSent["friend"]);
		Assert.Equal(new Vector2(3f, -2f), UserData.LobbyCamPos);
		Assert.Equal(Language.Ger, LocalizationSettings.CurrentLanguage.Language);
	}

	[Fact]
	public void SavedGuestLogsInAtStartWithTheSavedLanguage()
	{
		UserData.LoginType = 3;
		UserData.SaveUserData(0);
		// Language.dat holds a plain three-letter code. It is read at launch and sent as the
		// login/init locale.
		File.WriteAllText(Path.Combine(DataPath, "Language.dat"), "ita");
		Launch();
		Do("wait 3");
		var login = Server.Requests.Last("login/init");
		Assert.NotNull(login);
		Assert.Equal("ita", login["locale"]);
		// A saved LoginType of 3 makes the launch log in without any button press, under the uid
		// the server returned.
		Assert.Equal(login.Uid, UserData.Uid);
	}

	[Fact]
	public void MissingOrUnreadableFilesKeepTheSettingsAndFallBack()
	{
		UserData.SoundOn = false;
		// Without the file the load returns false, and the same holds for a file with unreadable
		// content. Neither case changes the values already in memory.
		Assert.False(UserData.LoadUserData());
		File.WriteAllText(Path.Combine(DataPath, "playerData.dat"), "not a save file");
		Assert.False(UserData.LoadUserData());
		Assert.False(UserData.SoundOn);

		// No language saved: the device language is taken and written down.
		Engine.SystemLanguage = SystemLanguage.French;
		// The finally block restores English, so the French device language does not reach later
		// tests even if the load throws.
		try
		{
			LocalizationSettings.LoadLanguage();
		}
		finally
		{
			Engine.SystemLanguage = SystemLanguage.English;
		}
		Assert.Equal(Language.Fre, LocalizationSettings.CurrentLanguage.Language);
		// The chosen language is written as its three-letter code.
		Assert.Equal("fre", File.ReadAllText(Path.Combine(DataPath, "Language.dat")));

		// The unreadable file is let go, so the next save replaces it.
		UserData.SaveUserData(UserData.Uid);
		Assert.True(UserData.LoadUserData());
		// SoundOn was false when saved, so the reload gives false again.
		Assert.False(UserData.SoundOn);
	}
}
