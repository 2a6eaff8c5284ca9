/*
 * Checks that the channel strings and the language sent to the platform SDK follow
 * Application.platform and systemLanguage, which the tests set directly. Dispose puts both back to
 * Linux and English before the base cleanup, so one test's values do not carry into the next.
 */
using System.Collections;
using Ixnelix;
using UnityEngine;
using Xunit;

public class ChannelTests : SceneTest
{
	public override void Dispose()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.systemLanguage = SystemLanguage.English;
		base.Dispose();
	}

	[Fact]
	public void ChannelStringsFollowThePlatformOfTheBuild()
	{
		Application.platform = RuntimePlatform.Android;
		Assert.Equal(CustomDefine.ChannelEnum.GooglePlay, CustomDefine.Channel);
		// On Android the server channel and the channel are both google, the purchase channel
		// differs from them, and the version flag is empty.
		Assert.Equal(new[] { "google", "google", "googleplayiap", "" }, new[] { CustomDefine.GetSeverChannel(), CustomDefine.GetChannel(), CustomDefine.GetIAPChannel(), CustomDefine.GetVersionFlag() });
		Assert.Equal("ADJUST_APP_TOKEN_GOOGLE", CustomDefine.GetAdjustInfo()[0]);
		Assert.False(CustomDefine.IsSpecialChannel());
		Assert.Null(CustomDefine.PaymentWrapper);

		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(new[] { "ios", "apple", "appleiap" }, new[] { CustomDefine.GetSeverChannel(), CustomDefine.GetChannel(), CustomDefine.GetIAPChannel() });
		Assert.True(CustomDefine.IsReYunEnable());

		// A platform with no channel gives an empty server channel and no Adjust info.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("", CustomDefine.GetSeverChannel());
		Assert.Empty(CustomDefine.GetAdjustInfo());
	}

	[Fact]
	public void LanguageToldToThePlatformFollowsTheDeviceOrTheGame()
	{
		Application.systemLanguage = SystemLanguage.ChineseTraditional;
		LanguageSDK.Instance.SetBiLanguage();
		// With no game language set, the device's traditional Chinese is what the SDK receives.
		Assert.Equal(IxnelixLanguage.TraditionalChinese, IxnelixSdk.Instance.GameLanguage);

		PlayerData.inst.uid = 3;
		// The uid must match PlayerData's uid so that the pushed language belongs to the player.
		DB.DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 3 }, { "language", "ja" } } } } }, null);
		// Passing true makes the game's language, ja, take the place of the device's.
		LanguageSDK.Instance.SetBiLanguage(true);
		Assert.Equal(IxnelixLanguage.Japanese, IxnelixSdk.Instance.GameLanguage);

		DB.DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 3 }, { "language", "pt" } } } } }, null);
		// A game language of pt reaches the SDK as English.
		LanguageSDK.Instance.SetBiLanguage(true);
		Assert.Equal(IxnelixLanguage.English, IxnelixSdk.Instance.GameLanguage);
	}
}
