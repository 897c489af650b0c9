using UnityEngine;

/// <summary>
/// レビュー(評価)のお願い
/// enableReviewDialog が立っている間、ストアへのリンクダイアログでレビューページを案内する。
/// 答えが出たらフラグを下ろして保存する。
/// </summary>
public class ReviewDialog
{
	private static readonly string _dialogName = "ReviewDialog";

	private static URLredirect _redirect;

	public static void Open()
	{
		if (!SharedSettings.common.enableReviewDialog) {
			return;
		}

		GameObject dialog = GameObject.Find(_dialogName);
		URLredirect redirect = (dialog == null) ? null : dialog.GetComponent<URLredirect>();
		if (redirect == null) {
			return;
		}

		// The handler is added once per dialog object, however often the top screen shows.
		if (redirect != _redirect) {
			_redirect = redirect;
			redirect.OnResult += (resultType) => {
				SharedSettings.common.enableReviewDialog = false;
				SharedSettings.common.Synchronize();
			};
		}
		redirect.openDialog(ReviewLink.uri, URLredirect.LinkType.Store);
	}
}
