/*
 * Connects the login viewer's buttons to SollaLiaMember's login, register and bind calls, and
 * reports the outcome through LoginResultHandler. OpenLoginUI shows the window. It either goes
 * straight to the full login panel or first asks AppBoot for an existing session, which picks the
 * switch panel. The boot result is kept in fields that CloseWindow and BindResult reuse, so
 * OpenLoginUI must run before either can report a session. Every successful path hides this
 * gameObject. Failures open a message through MessageViewer and leave the window open for another
 * try.
 */
using System;

using System.Text.RegularExpressions;

using UnityEngine;

using SollaLia.Foundation.Satellite;

namespace SollaLia.POD.Member
{
	public class TELLALIALoginUIManager : MonoBehaviour
	{
		public TELLALIALoginUIViewer LoginViewer;
		public SystemMessageUIViewer MessageViewer;

		/// <summary>
		/// Called as (result, device ID, game account, token): 0 with the new or boot session on
		/// success, or -1 with three empty strings when the window closes without a session.
		/// </summary>
		public Action<int, string, string, string> LoginResultHandler;

		Regex _mailRegex = new Regex(@"^([a-zA-Z0-9])(([-a-zA-Z0-9._])*([a-zA-Z0-9]))*\@([a-z0-9])(([a-z0-9-])*([a-z0-9]))+(\.([a-z0-9])([-a-z0-9_-])?([a-z0-9])+)+$");

		/// <summary>
		/// Subscribes this manager's handlers to the viewer's button actions. From then on, clicks
		/// in the viewer run the methods below.
		/// </summary>
		void Start()
		{
			LoginViewer.OnFacebookLoginButtonClick += FacebookLogin;
			LoginViewer.OnGoogleLoginButtonClick += GoogleLogin;
			LoginViewer.OnGuestLoginButtonClick += GuestLogin;
			LoginViewer.OnTELLALIAAccountLoginButtonClick += TELLALIALogin;
			LoginViewer.OnTELLALIAAccountRegisterButtonClick += TELLALIARegister;
			LoginViewer.OnCloseWindowButtonClick += CloseWindow;

			LoginViewer.OnFacebookBindButtonClick += FacebookBind;
			LoginViewer.OnGoogleBindButtonClick += GoogleBind;
        }
		
		void Destroy()
		{
			LoginViewer.OnFacebookLoginButtonClick -= FacebookLogin;
			LoginViewer.OnGoogleLoginButtonClick -= GoogleLogin;
			LoginViewer.OnGuestLoginButtonClick -= GuestLogin;
			LoginViewer.OnTELLALIAAccountLoginButtonClick -= TELLALIALogin;
			LoginViewer.OnTELLALIAAccountRegisterButtonClick -= TELLALIARegister;
			LoginViewer.OnCloseWindowButtonClick -= CloseWindow;

			LoginViewer.OnFacebookBindButtonClick -= FacebookBind;
			LoginViewer.OnGoogleBindButtonClick -= GoogleBind;
		}

		/// <summary>
		/// Written by OpenLoginUI: -1 when the boot is skipped, otherwise whatever AppBoot returns.
		/// CloseWindow and BindResult read these to decide what to report.
		/// </summary>
		int _bootStatus;
		string _bootGameAccount;
		string _bootToken;

		public void OpenLoginUI(bool skipBoot = false)
		{
			gameObject.SetActive(true);

			if (skipBoot) {
				_bootStatus = -1;
				LoginViewer.SwitchState(UIState.AllLogin);
			}
			else {
				// The boot fields are stored before branching, so they are set even when boot
				// fails. A status above 0 only opens a message, and the panels stay as they were.
				SollaLiaMember.AppBoot((status, message, memberGuid, memberAccount, gameAccount, time, token) => {
					_bootStatus = status;
					_bootGameAccount = gameAccount;
					_bootToken = token;

					if (status < 0) {
						LoginViewer.SwitchState(UIState.AllLogin);
					}
					else if (status == 0) {
						if (SollaLiaMember.IsBind) {
							LoginViewer.SwitchState(UIState.Switch);
						}
						else {
							LoginViewer.SwitchState(UIState.SwitchAndBind);
						}
					}
					else {
						MessageViewer.OpenSingleMessage("錯誤", "初始化失敗", null);
					}
				});
			}
		}

		/// <summary>
		/// The viewer reads this when a switch panel opens, so a change affects only timers started
		/// afterwards.
		/// </summary>
		public void SetTimerInterval(int second)
		{
			LoginViewer.TimerInterval = second;
		}

		/// <summary>
		/// On success this reports code 0 with this device's ID and the new game account and token,
		/// then hides the window. On failure it shows a message and keeps the window open.
		/// </summary>
		void FacebookLogin()
		{
			SollaLiaMember.OpenidLogin(LoginSociety.Facebook,
			                       (status, message, memberGuid, memberAccount, gameAccount, time, token) => {
				// Social and guest logins succeed with the server's status 1, while e-mail login and
				// registration succeed with 0; a transport or parse failure arrives positive too.
				if (status == 1) {
					if (LoginResultHandler != null) {
						LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, gameAccount, token);
					}

					gameObject.SetActive(false);
				}
				else {
					MessageViewer.OpenSingleMessage("錯誤", "Facebook登入失敗", null);
				}
			});
		}
		
		void GoogleLogin()
		{
			SollaLiaMember.OpenidLogin(LoginSociety.Google,
			                       (status, message, memberGuid, memberAccount, gameAccount, time, token) => {
				if (status == 1) {
					if (LoginResultHandler != null) {
						LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, gameAccount, token);
					}

					gameObject.SetActive(false);
				}
				else {
					MessageViewer.OpenSingleMessage("錯誤", "Google登入失敗", null);
				}
			});
		}

		/// <summary>
		/// Uses the device-based login in the same way as the social logins. Success reports 0 and
		/// hides the window.
		/// </summary>
		void GuestLogin()
		{
			SollaLiaMember.DeviceLogin(
				(status, message, memberGuid, memberAccount, gameAccount, time, token) => {
				if (status == 1) {
					if (LoginResultHandler != null) {
						LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, gameAccount, token);
					}

					gameObject.SetActive(false);
				}
				else {
					MessageViewer.OpenSingleMessage("錯誤", "訪客登入失敗", null);
				}
			});
		}

		/// <summary>
		/// The address is checked locally first, so a malformed one never reaches the server.
		/// </summary>
		void TELLALIALogin(string account, string password)
		{
			if (!_mailRegex.IsMatch(account)) {
				MessageViewer.OpenSingleMessage("錯誤", "請檢查信箱格式是否正確", null);

				return;
			}

			SollaLiaMember.AccPassLogin(account, password,
         	                        (status, message, memberGuid, memberAccount, gameAccount, time, token) => {
				if (status == 0) {
					if (LoginResultHandler != null) {
						LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, gameAccount, token);
					}

					gameObject.SetActive(false);
				}
				else {
					MessageViewer.OpenSingleMessage("錯誤", "JFI會員登入失敗", null);
				}
			});
		}
		
		/// <summary>
		/// The e-mail format is checked before the agreement flag. A bad address therefore shows
		/// the format message even when the terms were not accepted.
		/// </summary>
		void TELLALIARegister(string account, string password, bool isUserAgree)
		{
			if (!_mailRegex.IsMatch(account)) {
				MessageViewer.OpenSingleMessage("錯誤", "請檢查信箱格式是否正確", null);

				return;
			}

			if (isUserAgree) {
				SollaLiaMember.RegAccPass(account, password,
				                      (status, message, memberGuid, memberAccount, gameAccount, time, token) => {
					if (status == 0) {
						if (LoginResultHandler != null) {
							LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, gameAccount, token);
						}

						gameObject.SetActive(false);
					}
					else {
						MessageViewer.OpenSingleMessage("錯誤", "JFI會員註冊失敗", null);
					}
				});
			}
			else {
				MessageViewer.OpenSingleMessage("錯誤", "請閱讀並同意用戶協議條款", null);
			}
		}

		void FacebookBind()
		{
			SollaLiaMember.OpenidBind(LoginSociety.Facebook, BindResult);
		}
		
		void GoogleBind()
		{
			SollaLiaMember.OpenidBind(LoginSociety.Google, BindResult);
		}

		/// <summary>
		/// A successful bind reports the boot session's game account and token, not any values
		/// returned by the bind. This relies on OpenLoginUI having stored them.
		/// </summary>
		void BindResult(int status, string message, int memberGuid, string memberAccount, string gameAccount, long timeSecond, string token)
		{
			if (status == 0) {
				LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, _bootGameAccount, _bootToken);

				gameObject.SetActive(false);
			}
			else {
				MessageViewer.OpenSingleMessage("錯誤", "綁定失敗", null);
			}
		}

		void CloseWindow()
		{
			if (LoginResultHandler != null) {
				// Closing with a boot session still counts as a successful login; skipBoot queries
				// no session, so closing then is no login.
				if (_bootStatus == 0) {
					LoginResultHandler(0, SollaLiaMember.ClientInfo.DeviceID, _bootGameAccount, _bootToken);
				}
				else {
					// This also covers a boot that failed with a status above 0, so the caller
					// gets -1 with empty strings.
					LoginResultHandler(-1, string.Empty, string.Empty, string.Empty);
				}
			}

			gameObject.SetActive(false);
		}
	}
}
