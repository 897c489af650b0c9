/*
 * Handles a banner tap by locking the tapped banner (its collider is disabled) and opening a
 * store-link dialog with a parental gate under a dialog root. The dialog is instantiated once and
 * reused. Its result handler logs an analytics event and unlocks the banner. _clickedBanner is the
 * lock shared by the click and the result, so only one banner is handled at a time.
 */
using System;

using UnityEngine;

/// <summary>
/// バナー表示用汎用コンポーネント
/// - バナーの位置はバナーとこのコンポーネントのTransformの合成値になるので、
///   Banner GameObjectに施されているTweenAlphaの効果を阻害しないために、
///   このコンポーネントにはTransform Componentを持たせてるだけになります。
///   バナーの位置調整は `BannerPositionDesc` で行います。
/// </summary>
public class LinkBanner : MonoBehaviour {
	[SerializeField] private Transform _dialogRoot;
	[SerializeField] private GameObject _prefabAttentionDialog;
	private GameObject _attentionDialog;
	private GameObject _clickedBanner;
	[SerializeField] private bool _enableAnalyticsEvent = true;

	public event Action<LinkBanner> OnShowAttentionDialog;

	void Awake()
	{
		if( _dialogRoot == null )
		{
			var go = GameObject.Find("BannerDialogRoot");
			_dialogRoot = go == null ? null : go.transform;
		}
	}

	void OnClickBanner(GameObject o) {
		// Further taps are ignored until the dialog reports a result or the dialog root is found
		// missing.
		if (_clickedBanner) return;
		_clickedBanner = o;
		_clickedBanner.collider.enabled = false;
		ShowAttentionDialog();
		InvokeAnalyticsEvent("Click", o);
	}

	private void ShowAttentionDialog()
	{
		if (!_dialogRoot) {
			// With no dialog to report a result, the banner is released at once.
			_clickedBanner.collider.enabled = true;
			_clickedBanner = null;
			return;
		}

		if( _attentionDialog == null )
		{
			_attentionDialog = Instantiate(_prefabAttentionDialog) as GameObject;
			if (_attentionDialog) {
				_attentionDialog.transform.parent = _dialogRoot.transform;
				_attentionDialog.transform.position = _dialogRoot.transform.position;
				var component = _attentionDialog.GetComponent<URLredirect>();

				if (component) {
					component.prentGateRoot = _dialogRoot.gameObject;
					component.enableParentalGate = true;
					// Subscribed only when the dialog is created, so reusing the dialog keeps a
					// single handler.
					component.OnResult += (resultType) => {
						DebugUtil.Log("OnResult: " + resultType);
						InvokeAnalyticsEvent(resultType.ToString(), _clickedBanner);
						_clickedBanner.collider.enabled = true;
						_clickedBanner = null;
					};
				}
			}
		}
			
		if (_attentionDialog) {
			var component = _attentionDialog.GetComponent<URLredirect>();

			if (component) {
				if (OnShowAttentionDialog != null) {
					OnShowAttentionDialog(this);
				}

				component.openDialog(ReviewLink.uriToNormalEdition, URLredirect.LinkType.Store);
			}
		}
	}

	private void InvokeAnalyticsEvent(string option, GameObject banner)
	{
		if (_enableAnalyticsEvent) {
			DebugUtil.Log(banner.name + ": " + option);
			// The action joins scene name and banner name, e.g. scene "Title" and banner "Foo"
			// give "Title.Foo".
			GoogleAnalytics.sharedInstance.RegisterEvent(
				"Banner", Application.loadedLevelName + "." + banner.name, option);
		}
	}
}
