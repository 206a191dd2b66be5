// Stand-in for the Ohayoo (ByteDance LightGame) SDK's account, real-name, feedback, privacy and
// applog services, not available here: login answers a visitor, the device real-name check
// answers a verified adult, the feedback and privacy windows report opened. Callbacks arrive on
// a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public enum LGLoginInvokeMode
    {
    }

    public class LGUser
    {
    }

    public abstract class LGAbsAccount
    {
        public static Action<LGUser, LGLoginInvokeMode> GlobalLoginSuccessCallback;
        public static Action<int, string, LGLoginInvokeMode> GlobalLoginFailCallback;

        public void NormalLogin()
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] login: visitor");
                // Login here always gives an empty visitor user with the default invoke mode and
                // never calls GlobalLoginFailCallback, whereas the real login can fail.
                GlobalLoginSuccessCallback?.Invoke(new LGUser(), default);
            });
        }

        /// <summary>
        /// This is fixed to true here; the real SDK answers for the account that is logged in.
        /// </summary>
        public bool IsVisitor()
        {
            return true;
        }
    }

    public class LGAndroidAccount : LGAbsAccount
    {
    }

    public class LGRealNameRewardInfo
    {
        public bool AwardEnable;
    }

    // The global callbacks are only held: a verified device never needs them.
    public abstract class LGAbsRealName
    {
        public static Action AntiAddictionCallback;
        public static Action<bool, LGRealNameRewardInfo> GlobalRealNameSuccessCallback;
        public static Action<int, string> GlobalRealNameFailCallback;

        public void CheckDeviceRealName(Action<bool, bool> success, Action<int, string> fail)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] device real-name verified: adult");
                success(true, true);
            });
        }
    }

    public class LGAndroidRealName : LGAbsRealName
    {
    }

    public abstract class LGAbsFeedback
    {
        public static Action OnOpenSuccess;
        public static Action<int, string> OnOpenFail;
    }

    public abstract class LGAbsApplog
    {
        public abstract void Android_Flush();
        public abstract void Android_registerAbConfigGetListener(Action<bool, string> callBack);
        public abstract void Android_RegisterOaIdListener(Action<string> oaIdCallback);
        public abstract void SetUserUniqueID(string id);
        public abstract void SetHeaderInfo(Dictionary<string, object> custom);
        public abstract string GetAbConfig(string key, string defaultValue);
        public abstract void OnEventV3(string label, string paramJson);
        public abstract string GetDid();
        public abstract string GetUdid();
        public abstract string GetIid();
        public abstract string GetSsid();
        public abstract string GetUserUniqueID();
        public abstract string GetClientUdid();
        public abstract string GetOpenUdid();
        public abstract void SetCommonHeader(string key, string value);
        public abstract void RemoveCommonHeader(string key);
        public abstract void SetChannel(string value);
        public abstract void SetZoneID(string value);
        public abstract void SetServerID(string value);
        public abstract void SetSdkOpenId(string value);
        public abstract void SetUserType(string value);
        public abstract void SetRoleID(string value);
        public abstract void SetUserLevel(string value);
    }
}

namespace ByteDance.Union.LGSDKAccount
{
    public static class FeedbackService
    {
        public static void OpenUserFeedback()
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] feedback opened");
                LGAbsFeedback.OnOpenSuccess?.Invoke();
            });
        }
    }
}

namespace ByteDance.Union.PersonalPrivacySetting
{
    public class LGPersonalPrivacySettingService
    {
        public void OpenPersonalPrivacySettingsWindow()
        {
            // Only a log line is written here and no window opens, unlike the SDK.
            LGSDKDispatcher.Post(() => Debug.Log("[SDK] privacy settings window opened"));
        }
    }
}
