/*
 * Turns the build's distribution channel into the names, token keys, version suffix and payment
 * object that other code asks for. The Channel property picks the channel by testing a fixed chain
 * of per-store checks, then the ios_cn and ios_jp defines from SettingReader, then the runtime
 * platform, and the first match wins. Every other getter switches on Channel or on the same
 * defines and recomputes it on each call, so nothing is cached and no call order is needed. In the
 * shown code each per-store check returns false, so the result depends only on the two defines and
 * the platform.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixnelix;
using Ixnelix.Abstract;
using Ixnelix.Internal;

public class CustomDefine
{
	public CustomDefine()
	{
	}

	/// <summary>
	/// Define names passed to SettingReader.Instance.HasDefine by IsiOSCNDefine and IsiOSJPDefine.
	/// </summary>
	private struct ChannelConst
	{
        public const string IOS_CN 					= "ios_cn";
        public const string IOS_JP 					= "ios_jp";
	}

	/// <summary>
	/// The values are written out, so adding a member does not renumber the others; None, IOS and
	/// GooglePlay are the values IsSpecialChannel treats as ordinary.
	/// </summary>
	public enum ChannelEnum
	{
        None          = 0,
        IOS           = 1,
        IOSCN         = 2,
        IOSJP         = 3,
        GooglePlay 	  = 4,
		Amazon     	  = 5,
		Onestore   	  = 6,
		Samsung    	  = 7,
		Mycard        = 8,
		RUUC      	  = 9,
		ALIPAY        = 10,
		WECHAT        = 11,
		OFFICIAL      = 12,
		TAPTAP        = 13,
        SQWAN         = 14,
	}

	/// <summary>
	/// Mycard, ALIPAY, WECHAT and OFFICIAL all report "official" here. Every other value, including
	/// IOSCN, IOSJP and SQWAN, reaches default and is decided by platform: Android gives "google",
	/// iPhone gives "ios_jp" when the ios_jp define is present and "ios" otherwise, and any other
	/// platform gives the empty string. Example: IOSCN on iPhone without the JP define gives "ios".
	/// </summary>
	public static string GetSeverChannel() {
		string channel = string.Empty;
		switch (Channel) {
		case ChannelEnum.Mycard:
		case ChannelEnum.ALIPAY:
		case ChannelEnum.WECHAT:
		case ChannelEnum.OFFICIAL:
			channel = "official";
			break;
		case ChannelEnum.Amazon:
			channel = "amazon";
			break;
		case ChannelEnum.Samsung:
			channel = "samsung";
			break;
		case ChannelEnum.Onestore:
			channel = "onestore";
			break;
		case ChannelEnum.TAPTAP:
			channel = "tap_tap";
			break;
		case ChannelEnum.RUUC:
			channel = "ru_uc";
			break;
		default:
			if (Application.platform == RuntimePlatform.Android) {
				return "google";
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (IsiOSJPDefine ()) {
					return "ios_jp";
				}
				return "ios";
			}
			break;
		}

		return channel;
	}

	public static string GetChannel()
	{
		// The editor check comes first, so an editor session returns the empty string even when a
		// platform branch below would match.
		if (Application.isEditor)
		{
			return string.Empty;
		}
		string channel = string.Empty;
		// On iPhone the channel switch is never reached, so IOSCN and IOSJP both report "apple".
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "apple";
		}
		switch (Channel)
		{
		case ChannelEnum.OFFICIAL:
			channel = "official";
			break;
		case ChannelEnum.Amazon:
			channel = "amazon";
			break;
		case ChannelEnum.Samsung:
			channel = "samsung";
			break;
		case ChannelEnum.Onestore:
			channel = "onestore";
			break;
		case ChannelEnum.Mycard:
			channel = "my_card";
			break;
		case ChannelEnum.ALIPAY:
			channel = "alipay";
			break;
		case ChannelEnum.WECHAT:
			channel = "wechat";
			break;
		case ChannelEnum.RUUC:
			channel = "ru_uc";
			break;
		case ChannelEnum.TAPTAP:
			channel = "tap_tap";
			break;
		// None, GooglePlay and SQWAN land here on non-iPhone platforms.
		default:
			channel = "google";
			break;
		}
		return channel;
	}

	/// <summary>
	/// The entries are the app-token key, the event-token key and an extra key that is empty except
	/// for TAPTAP and RUUC. Mycard, ALIPAY, WECHAT and TAPTAP reuse the OFFICIAL app and event
	/// keys. On a platform other than Android and iPhone with no store channel the list stays
	/// empty, so the array has length zero.
	/// </summary>
	public static string[] GetAdjustInfo()
	{
		List<string> adjustInfoList = new List<string>();
		switch (Channel)
		{
		case ChannelEnum.Amazon:
			adjustInfoList.Add("ADJUST_APP_TOKEN_AMAZON");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_AMAZON");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.Samsung:
			adjustInfoList.Add("ADJUST_APP_TOKEN_SAMSUNG");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_SAMSUNG");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.Onestore:
			adjustInfoList.Add("ADJUST_APP_TOKEN_ONESTORE");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_ONESTORE");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.OFFICIAL:
			adjustInfoList.Add("ADJUST_APP_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_OFFICIAL");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.Mycard:
			adjustInfoList.Add("ADJUST_APP_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_OFFICIAL");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.ALIPAY:
			adjustInfoList.Add("ADJUST_APP_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_OFFICIAL");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.WECHAT:
			adjustInfoList.Add("ADJUST_APP_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_OFFICIAL");
			adjustInfoList.Add(string.Empty);
			break;
		case ChannelEnum.TAPTAP:
			adjustInfoList.Add("ADJUST_APP_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_OFFICIAL");
			adjustInfoList.Add("ADJUST_EXTRA_TOKEN_TAPTAP");
			break;
		case ChannelEnum.RUUC:
			adjustInfoList.Add("ADJUST_APP_TOKEN_RUUC");
			adjustInfoList.Add("ADJUST_EVENT_TOKEN_RUUC");
			adjustInfoList.Add("ADJUST_EXTRA_TOKEN_RUUC");
			break;
		default:
			if (Application.platform == RuntimePlatform.Android) {
				adjustInfoList.Add("ADJUST_APP_TOKEN_GOOGLE");
				adjustInfoList.Add("ADJUST_EVENT_TOKEN_GOOGLE");
				adjustInfoList.Add(string.Empty);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (IsiOSJPDefine ()) {
					adjustInfoList.Add ("ADJUST_APP_TOKEN_IOS_JP");
					adjustInfoList.Add ("ADJUST_EVENT_TOKEN_IOS_JP");
					adjustInfoList.Add (string.Empty);
				} else {
					adjustInfoList.Add("ADJUST_APP_TOKEN_IOS");
					adjustInfoList.Add("ADJUST_EVENT_TOKEN_IOS");
					adjustInfoList.Add(string.Empty);
				}
			}
			break;
		}
		return adjustInfoList.ToArray();
	}

	/// <summary>
	/// Returns a dot-prefixed one-letter suffix for the nine store channels, such as ".Z" for
	/// Amazon; None, IOS, IOSCN, IOSJP, GooglePlay and SQWAN get the empty string.
	/// </summary>
	public static string GetVersionFlag()
	{
		string flag = string.Empty;
		switch (Channel)
		{
		case ChannelEnum.Amazon:
			flag = ".Z";
			break;
		case ChannelEnum.Samsung:
			flag = ".S";
			break;
		case ChannelEnum.Onestore:
			flag = ".K";
			break;
		case ChannelEnum.Mycard:
			flag = ".C";
			break;
		case ChannelEnum.RUUC:
			flag = ".U";
			break;
		case ChannelEnum.ALIPAY:
			flag = ".A";
			break;
		case ChannelEnum.WECHAT:
			flag = ".W";
			break;
		case ChannelEnum.TAPTAP:
			flag = ".T";
			break;
		case ChannelEnum.OFFICIAL:
			flag = ".O";
			break;
		default:
			break;
		}
		return flag;
	}

	public static string GetIAPChannel()
	{
		if (Application.isEditor)
		{
			return string.Empty;
		}
		string channel = string.Empty;
		// The CN define is tested before the JP define, so a build with both reports "applecniap";
		// iPhone returns here without reading Channel.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (IsiOSCNDefine ()) {
				return "applecniap";
			}
			if (IsiOSJPDefine ()) {
				return "applejpiap";
			}
			return "appleiap";
		}
		switch (Channel)
		{
		case ChannelEnum.OFFICIAL:
			channel = "official";
			break;
		case ChannelEnum.Amazon:
			channel = "amazoniap";
			break;
		case ChannelEnum.Samsung:
			channel = "samsungiap";
			break;
		case ChannelEnum.Onestore:
			channel = "onestore";
			break;
		case ChannelEnum.Mycard:
			channel = "mycard";
			break;
		case ChannelEnum.ALIPAY:
			channel = "alipay";
			break;
		case ChannelEnum.WECHAT:
			channel = "wechat";
			break;
		case ChannelEnum.RUUC:
			channel = "ru_uc";
			break;
		case ChannelEnum.TAPTAP:
			channel = "tap_tap";
			break;
		// SQWAN has its own mapping only in this getter; in the others it falls to the default
		// branch.
		case ChannelEnum.SQWAN:
			channel = "cn37";
			break;
		default:
			channel = "googleplayiap";
			break;
		}
		return channel;
	}

	public static string GetSDKFlag()
	{
		string flag = string.Empty;
		// In the editor this returns "editor" before IxnelixSettings.Environment is read.
		if (Application.isEditor) {
			return "editor";
		}
		flag = ".sandbox";
		if (IxnelixSettings.Environment != "sandbox") {
			flag = ".pro";
		}
		flag = string.Empty;
		return flag;
	}

	/// <summary>
	/// Anything other than None, IOS and GooglePlay counts, so IOSCN, IOSJP and SQWAN return true.
	/// </summary>
	public static bool IsSpecialChannel() {
		if (Channel == CustomDefine.ChannelEnum.None 
			|| Channel == CustomDefine.ChannelEnum.IOS 
			|| Channel == CustomDefine.ChannelEnum.GooglePlay) {
			return false;
		}else{
			return true;
		}
	}

	/// <summary>
	/// Order settles overlaps: a store check that returns true wins over the iOS defines, and
	/// ios_cn wins over ios_jp. Example: on iPhone with only the ios_jp define this yields IOSJP,
	/// with neither define IOS, and on a platform that is neither Android nor iPhone with no
	/// defines None.
	/// </summary>
	public static ChannelEnum Channel
	{
		get
		{
			if (IsOfficialDefine())
			{
				return ChannelEnum.OFFICIAL;
			}
			if (IsAmazonDefine())
			{
				return ChannelEnum.Amazon;
			}
			if (IsSamsungIapDefine())
			{
				return ChannelEnum.Samsung;
			}
			if (IsOnestoreDefine())
			{
				return ChannelEnum.Onestore;
			}
			if (IsMyCardDefine())
			{
				return ChannelEnum.Mycard;
			}
			if (IsRUUCDefine())
			{
				return ChannelEnum.RUUC;
			}
			if (IsAlipayDefine())
			{
				return ChannelEnum.ALIPAY;
			}
			if (IsWechatDefine())
			{
				return ChannelEnum.WECHAT;
			}
			if (IsTapTapDefine())
			{
				return ChannelEnum.TAPTAP;
			}
			if (IsSQWanPackage()) {
				return ChannelEnum.SQWAN;
			}
            if (IsiOSCNDefine()) {
                return ChannelEnum.IOSCN;
            }
            if (IsiOSJPDefine()) {
                return ChannelEnum.IOSJP;
            }
			if (Application.platform == RuntimePlatform.Android) {
				return ChannelEnum.GooglePlay;
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return ChannelEnum.IOS;
			}
			return ChannelEnum.None;
		}
	}

	/// <summary>
	/// This and the other store predicates below up to IsSQWanPackage return a constant false, so
	/// Channel never takes their branches.
	/// </summary>
	public static bool IsRUUCDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsTapTapDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsAmazonDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsSamsungIapDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsOnestoreDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsOfficialDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsMyCardDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsAlipayDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsWechatDefine()
	{
		bool result = false;
		return result;
	}

	public static bool IsProductionSDK()
	{
		bool result = false;
		return result;
	}

	public static bool IsSandboxSDK()
	{
		bool result = false;
		return result;
	}

	public static bool IsAccountUnbindUnLock()
	{
		bool result = false;
		return result;
	}

	public static bool IsSQWanPackage()
	{
		return false;
	}

    /// <summary>
    /// value starts false, so the HasDefine lookup always runs and the result is what SettingReader
    /// reports for "ios_cn", asked afresh on each call.
    /// </summary>
    public static bool IsiOSCNDefine() {
		bool value = false;
		if (!value) {
			value = SettingReader.Instance.HasDefine (ChannelConst.IOS_CN);
		}
        return value;
    }

    public static bool IsiOSJPDefine() {
		bool value = false;
		if (!value) {
			value = SettingReader.Instance.HasDefine (ChannelConst.IOS_JP);
		}
        return value;
    }

	/// <summary>
	/// True unless the ios_cn define is present.
	/// </summary>
	public static bool IsReYunEnable()
	{
		bool result = true;
		if (IsiOSCNDefine())
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Only six channels get a payment object; GooglePlay, IOS, IOSCN, IOSJP, Mycard, RUUC, TAPTAP,
	/// SQWAN and None return null, which callers receive as is.
	/// </summary>
	public static BasePaymentWrapper PaymentWrapper
	{
		get
		{
			switch (Channel)
			{
			case ChannelEnum.Amazon:
				return AmazonIapAndroid.Instance;
			case ChannelEnum.Samsung:
				return SamsungIapAndroid.Instance;
			case ChannelEnum.Onestore:
				return OneStorePayAndroid.Instance;
			case ChannelEnum.ALIPAY:
				return AlipayAndroid.Instance;
			case ChannelEnum.WECHAT:
				return WechatPayAndroid.Instance;
			case ChannelEnum.OFFICIAL:
				return AlipayWechatAndroid.Instance;
			default:
				return null;
			}
		}
	}
}
