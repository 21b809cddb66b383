/*
 * Holds the login window's panels and input fields and turns button clicks into Actions that
 * TELLALIALoginUIManager subscribes to. SwitchState hides every panel and shows the one for the
 * requested state. The two switch states also start a timer that later acts as if the close button
 * were pressed. Update watches the screen size and re-anchors this RectTransform to a centred
 * square whenever the size changes.
 */
using System;

using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace SollaLia.POD.Member
{
	public class TELLALIALoginUIViewer : MonoBehaviour
	{
		public GameObject AllLoginPanel;

		public GameObject TELLALIALoginPanel;
		public GameObject TELLALIARegisterPanel;

		public GameObject SwitchPanel;
		public GameObject SwitchAndBindPanel;

		public GameObject BindPanel;

		public InputField TELLALIALoginAccountInputField;
		public InputField TELLALIALoginPasswordInputField;

		public InputField TELLALIARegisterAccountInputField;
		public InputField TELLALIARegisterAccountPasswordField;
		public TELLALIARegisterUIViewer RegisterUIViewer;

		public Action OnFacebookLoginButtonClick;
		public Action OnGoogleLoginButtonClick;
		public Action OnGuestLoginButtonClick;
		public Action<string, string> OnTELLALIAAccountLoginButtonClick;
		public Action<string, string, bool> OnTELLALIAAccountRegisterButtonClick;

		public Action OnCloseWindowButtonClick;

		public Action OnFacebookBindButtonClick;
		public Action OnGoogleBindButtonClick;

		/// <summary>
		/// Read when a switch panel opens and passed to that panel's timer, so changing it later
		/// does not affect a timer that is already running.
		/// </summary>
		public int TimerInterval = 3;//second

		/// <summary>
		/// Holds the running auto-close coroutine so that the switch buttons can stop it. It is
		/// null when no timer is pending.
		/// </summary>
		Coroutine _timerRoutineHandler;

		/// <summary>
		/// Both fields start at 0, so the first Update call always runs Resize.
		/// </summary>
		int _lastWidth;
		int _lastHeight;

		void Update()
		{
			if (Screen.width != _lastWidth || Screen.height != _lastHeight) {
				Resize();

				_lastWidth = Screen.width;
				_lastHeight = Screen.height;
			}
		}

		#region Event
		/// <summary>
		/// Each click method forwards to its Action only when something has subscribed. With no
		/// subscriber, a click does nothing.
		/// </summary>
		public void FacebookLoginButtonClick()
		{
			if (OnFacebookLoginButtonClick != null) {
				OnFacebookLoginButtonClick();
			}
		}

		public void GoogleLoginButtonClick()
		{
			if (OnGoogleLoginButtonClick != null) {
				OnGoogleLoginButtonClick();
			}
		}

		public void GuestLoginButtonClick()
		{
			if (OnGuestLoginButtonClick != null) {
				OnGuestLoginButtonClick();
			}
		}

		public void TELLALIAAccountLoginButtonClick()
		{
			if (OnTELLALIAAccountLoginButtonClick != null) {
				// Passes the raw field text as it is at click time, with no trimming.
				OnTELLALIAAccountLoginButtonClick(TELLALIALoginAccountInputField.text, TELLALIALoginPasswordInputField.text);
			}
		}
		
		public void TELLALIAAccountRegisterButtonClick()
		{
			if (OnTELLALIAAccountRegisterButtonClick != null) {
				// The third argument is the terms-agreement state read from RegisterUIViewer at
				// click time.
				OnTELLALIAAccountRegisterButtonClick(TELLALIARegisterAccountInputField.text, TELLALIARegisterAccountPasswordField.text, RegisterUIViewer.IsAccept());
			}
		}

		public void CloseWindowButtonClick()
		{
			if (OnCloseWindowButtonClick != null) {
				OnCloseWindowButtonClick();
			}
		}

		/// <summary>
		/// This only cancels the pending auto-close. It changes no panel by itself.
		/// </summary>
		public void SwitchToAllLoginButtonClick()
		{
			if (_timerRoutineHandler != null) {
				StopCoroutine(_timerRoutineHandler);
				_timerRoutineHandler = null;
			}
		}
		
		public void SwitchToBindButtonClick()
		{
			if (_timerRoutineHandler != null) {
				StopCoroutine(_timerRoutineHandler);
				_timerRoutineHandler = null;
			}
		}

		public void FacebookBindButtonClick()
		{
			if (OnFacebookBindButtonClick != null) {
				OnFacebookBindButtonClick();
			}
		}
		
		public void GoogleBindButtonClick()
		{
			if (OnGoogleBindButtonClick != null) {
				OnGoogleBindButtonClick();
			}
		}
		#endregion

		/// <summary>
		/// The AllLogin, Switch and SwitchAndBind cases first hide every panel through CloseAll, so
		/// only one of those panels is visible afterwards.
		/// </summary>
		public void SwitchState(UIState state)
		{
			switch (state) {
			case UIState.AllLogin:
				SetAllLoginState();

				break;

			case UIState.TELLALIALogin:
				SetTELLALIALoginState();

				break;

			case UIState.TELLALIARegister:
				SetTELLALIARegisterState();

				break;

			case UIState.Switch:
				SetSwitchState();

				break;

			case UIState.SwitchAndBind:
				SetSwitchAndBindState();

				break;

			case UIState.Bind:
				SetBindState();

				break;

			case UIState.TELLALIABind:
				SetTELLALIABindState();

				break;
			}
		}

		void SetAllLoginState()
		{
			CloseAll();

			AllLoginPanel.SetActive(true);
		}

		void SetTELLALIALoginState()
		{
		}
		
		void SetTELLALIARegisterState()
		{
		}

		/// <summary>
		/// After TimerInterval seconds the timer presses close on the user's behalf. The manager
		/// treats that as a login with the boot session, unless a switch button has stopped the
		/// timer first.
		/// </summary>
		void SetSwitchState()
		{
			CloseAll();

			SwitchPanel.SetActive(true);

			_timerRoutineHandler = StartCoroutine(TimerRoutine(TimerInterval));
		}

		void SetSwitchAndBindState()
		{
			CloseAll();

			SwitchAndBindPanel.SetActive(true);
			
			_timerRoutineHandler = StartCoroutine(TimerRoutine(TimerInterval));
		}
		
		void SetBindState()
		{
		}

		void SetTELLALIABindState()
		{
		}

		/// <summary>
		/// Hides all six panels.
		/// </summary>
		void CloseAll()
		{
			AllLoginPanel.SetActive(false);

			TELLALIALoginPanel.SetActive(false);
			TELLALIARegisterPanel.SetActive(false);
			
			SwitchPanel.SetActive(false);
            SwitchAndBindPanel.SetActive(false);

			BindPanel.SetActive(false);
        }

		/// <summary>
		/// WaitForSeconds runs on scaled time, so a Time.timeScale of 0 holds the auto-close back.
		/// </summary>
		IEnumerator TimerRoutine(int second)
		{
			yield return new WaitForSeconds(second);

			CloseWindowButtonClick();

			yield return null;
		}

		/// <summary>
		/// Makes a centred square whose side is 0.6 of the shorter screen edge. For example, at
		/// 1920x1080 the x anchors are 0.5 ± 1080*0.3/1920 = 0.33125 to 0.66875, which is 648 px,
		/// and the y anchors 0.2 to 0.8 are also 648 px.
		/// </summary>
		void Resize()
		{
            var rect = GetComponent<RectTransform>();

            if (Screen.width > Screen.height) {
                rect.anchorMin = new Vector2(0.5f - Screen.height * 0.3f / Screen.width, 0.2f);
                rect.anchorMax = new Vector2(0.5f + Screen.height * 0.3f / Screen.width, 0.8f);
            }
            else {
                rect.anchorMin = new Vector2(0.2f, 0.5f - Screen.width * 0.3f / Screen.height);
                rect.anchorMax = new Vector2(0.8f, 0.5f + Screen.width * 0.3f / Screen.height);
            }
		}
	}
}
