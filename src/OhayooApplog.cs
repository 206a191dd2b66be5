/*
 * Each override here does nothing with its arguments. Setters, listener registrations, flush and
 * event reporting return immediately. Every getter, including GetAbConfig, returns an empty
 * string.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;

// 天际applog埋点
public class OhayooApplog : LGAbsApplog
{
	public override void Android_Flush()
	{
	}

	/// <summary>
	/// The callback is never invoked, so code waiting on it for an A/B config result gets no
	/// answer.
	/// </summary>
	public override void Android_registerAbConfigGetListener(Action<bool, string> callBack)
	{
	}

	/// <summary>
	/// The OAID callback is never invoked either.
	/// </summary>
	public override void Android_RegisterOaIdListener(Action<string> oaIdCallback)
	{
	}

	public override void SetUserUniqueID(string id)
	{
	}

	public override void SetHeaderInfo(Dictionary<string, object> custom)
	{
	}

	/// <summary>
	/// Returns an empty string even when defaultValue is not empty, so callers do not get their
	/// fallback back.
	/// </summary>
	public override string GetAbConfig(string key, string defaultValue)
	{
		return "";
	}

	public override void OnEventV3(string label, string paramJson)
	{
	}

	public override string GetDid()
	{
		return "";
	}

	public override string GetUdid()
	{
		return "";
	}

	public override string GetIid()
	{
		return "";
	}

	public override string GetSsid()
	{
		return "";
	}

	public override string GetUserUniqueID()
	{
		return "";
	}

	public override string GetClientUdid()
	{
		return "";
	}

	public override string GetOpenUdid()
	{
		return "";
	}

	public override void SetCommonHeader(string key, string value)
	{
	}

	public override void RemoveCommonHeader(string key)
	{
	}

	public override void SetChannel(string value)
	{
	}

	public override void SetZoneID(string value)
	{
	}

	public override void SetServerID(string value)
	{
	}

	public override void SetSdkOpenId(string value)
	{
	}

	public override void SetUserType(string value)
	{
	}

	public override void SetRoleID(string value)
	{
	}

	public override void SetUserLevel(string value)
	{
	}
}
