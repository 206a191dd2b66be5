/*
 * Login creates an Android account object and sets the global login success and failure callbacks
 * to log lines. It then starts a normal login and logs whether the account is a visitor. It also
 * sets the feedback open callbacks to log.
 */
using ByteDance.Union;
using UnityEngine;

public class OhayooService : Singleton<OhayooService>
{
	public void Login()
	{
		_account = new LGAndroidAccount();
		LGAbsAccount.GlobalLoginSuccessCallback = delegate(LGUser user, LGLoginInvokeMode mode) { Debug.Log($"登录成功：{user}, {mode}"); };
		LGAbsAccount.GlobalLoginFailCallback = delegate(int code, string message, LGLoginInvokeMode mode) { Debug.Log($"登录失败：{code}, {message}, {mode}"); };
		_account.NormalLogin();
		Debug.Log($"是否游客登陆?{_account.IsVisitor()}");

		LGAbsFeedback.OnOpenSuccess = () => { Debug.Log("反馈系统打开成功**********************"); };
		LGAbsFeedback.OnOpenFail = (code, message) => { Debug.Log($"反馈系统打开失败: code={code},msg={message}"); };
	}

	private LGAbsAccount _account;
}
