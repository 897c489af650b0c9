/*
 * Shows a confirmation dialog before sending the user to a web page, a store page or the mail
 * client. openDialog, or the handlers that read an address from a clicked UILabel, stores the
 * target and link kind. It may then run a parental gate, and afterwards scales in an attention
 * dialog with a localized message chosen by link kind. Yes raises OnResult and then opens the
 * address, adding mailto: for Mailer; No raises OnResult and closes the dialog. A gate that ends
 * without success reports Cancel and never shows the dialog.
 */
using UnityEngine;

public class URLredirect : MonoBehaviour {

#region Enums

	public enum LinkType{
		URL,
		Mailer,
		Store
	}
	
	public enum ResultType{
		YES,
		NO,
		Cancel
	}

#endregion

#region Public events

	public event System.Action<ResultType>	OnResult;

#endregion

#region Properties

	/// <summary>
	/// Write-only; sets the parent transform under which the gate is created.
	/// </summary>
	public GameObject 	prentGateRoot 	{ set { _parentalGateRootObject = value; } }

	public bool			enableParentalGate {

		// The gate is used only when the flag is set and a root object is assigned; a destroyed
		// root counts as unassigned.
		private get { return _enableParentalGate && _parentalGateRootObject;}
		set { _enableParentalGate = value; }
	}

#endregion

#region Private properties

	/// <summary>
	/// Picks a localization key by link kind; any other value logs a warning and returns an empty
	/// message.
	/// </summary>
	private string noticeMessage{
	
		get{
	
			if(_linkType == LinkType.URL){
				return Localization.instance.Get("HP_AttentionBrowser");
			}
			else if(_linkType == LinkType.Store){
				return Localization.instance.Get("HP_AttentionStore");
			}
			else if(_linkType == LinkType.Mailer){
				return Localization.instance.Get("HP_AttentionMailer");
			}
			
			DebugUtil.LogWarning("invalidate link type");
			
			return string.Empty;
		}
	}

#endregion

#region Private fields

	[SerializeField] private bool		_enableParentalGate 	= false;
	[SerializeField] private GameObject _parentalGateRootObject = null;

	private string	 					_uri;
	private LinkType 					_linkType;

#endregion

#region Public methods

	/// <summary>
	/// Overwrites the stored target each time, so Yes opens the address passed most recently.
	/// </summary>
	public void openDialog(string uri, LinkType linkType)
	{
		_uri 	 = uri;
		_linkType = linkType;
		
		showDialog();
	}

#endregion

#region Private methods

	/// <summary>
	/// Listeners receive YES before the link opens and the dialog starts closing.
	/// </summary>
	private void OnClickYes()
	{
		if(OnResult != null){
			OnResult(ResultType.YES);	
		}
		
		if(_linkType == LinkType.Mailer) {
			openMailer();	
		}
		else if(_linkType == LinkType.URL || _linkType == LinkType.Store) {
			openURL();
		}
	}

	private void OnClickNo()
	{	
		if(OnResult != null){
			OnResult(ResultType.NO);	
		}
		
		closeAttentionDialog();
	}

	private void showDialog(){
	
		if(enableParentalGate){
			
			var parentalGate 	= PGParentalGate.AddInstance(_parentalGateRootObject.transform);
			var pgParentalGate 	= parentalGate.GetComponent<PGParentalGate>();
			
			// Runs as the gate view is about to disappear; only Success shows the dialog, and any
			// other status reports Cancel.
			pgParentalGate.delegateViewWillDisappear = (_pgParentalGate) => {
				
				if(_pgParentalGate.status == PGParentalGate.Status.Success){

					DebugUtil.Log("Unlock Parental Gate");
					
					openAttentionDialog(noticeMessage);
				}
				else{
					
					if(OnResult != null){
						OnResult(ResultType.Cancel);	
					}
				}
			};
		}
		else{
			openAttentionDialog(noticeMessage);
		}
	}

	/// <summary>
	/// The address is the text of the UILabel on the clicked object.
	/// </summary>
	private void openMailerDialog(GameObject go)
	{	
		openDialog(go.GetComponent<UILabel>().text, LinkType.Mailer);
	}
	
	private void openBrowserDialog(GameObject go)
	{
        openDialog(go.GetComponent<UILabel>().text, LinkType.URL);
	}

	private void openStoreDialog(GameObject go)
	{
        openDialog(go.GetComponent<UILabel>().text, LinkType.Store);
	}

	private void openMailer()
	{
		closeAttentionDialog();
		// Mailer addresses are stored without a scheme and get mailto: only here.
		Application.OpenURL("mailto:" + _uri);
	}

	private void openURL()
	{
		closeAttentionDialog();
		Application.OpenURL(_uri);
	}

	private void openAttentionDialog(string msg) {
		
		// Expects a direct child named AttentionTxtLabel that carries a UILabel.
		var label 			= transform.FindChild("AttentionTxtLabel");
		label.GetComponent<UILabel>().text = msg;

		// Opening scales from zero to full size; closeAttentionDialog uses the same tween with the
		// values swapped.
		var tweenScale		= GetComponent<TweenScale>();	
		tweenScale.from 	= new Vector3(0.0f, 0.0f, 1.0f);
		tweenScale.to 		= new Vector3(1.0f, 1.0f, 1.0f);
		
		tweenScale.Play(true);
		tweenScale.Reset();
	}

	private void closeAttentionDialog()  {

		var tweenScale 		= GetComponent<TweenScale>();
		tweenScale.from 	= new Vector3(1.0f, 1.0f, 1.0f);
		tweenScale.to 		= new Vector3(0.0f, 0.0f, 1.0f);
		
		tweenScale.Play(true);
		tweenScale.Reset();
	}

#endregion
}
