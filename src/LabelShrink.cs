using UnityEngine;

[RequireComponent(typeof(UILabel)), ExecuteInEditMode]
public class LabelShrink : MonoBehaviour {
	UILabel _label = null;

	Vector3 _baseLabelScale;

	[SerializeField] private bool _freezeX = false;
	[SerializeField] private bool _freezeY = false;

	UILabel label {
		get {
			// No label? Get the UILabel component!
			if(!_label) {
				// The base scale is captured only on first access, so later AdjustLabelScale calls
				// shrink from the original scale rather than compounding on an already shrunk one.
				_label = GetComponent<UILabel>();
				// Cache the transform scale
				_baseLabelScale = _label.transform.localScale;
			}
			DebugUtil.Assert(_label);
			return _label;
		}
	}
	void Start() {
		AdjustLabelScale();
	}

	public void AdjustLabelScale() {
		UILabel myLabel = label;

		// Get the printed size of the label
		Vector2 labelSize = myLabel.font.CalculatePrintedSize(myLabel.text, true, UIFont.SymbolStyle.Colored);

		// account for the local scale because CalculatePrintedSize() does not take it into account.
		Vector2 bounds = new Vector2(labelSize.x * _baseLabelScale.x, labelSize.y * _baseLabelScale.y);

		// Example: printed width 500 at base scale 1 against lineWidth 400 gives xRatio 0.8, so
		// both axes become 0.8 unless frozen.
		if(bounds.x > myLabel.lineWidth) {
			float xRatio = myLabel.lineWidth / bounds.x;
			float x = _freezeX ? _baseLabelScale.x : _baseLabelScale.x * xRatio;
			// Y uses the width ratio too, keeping the aspect unless _freezeY is set.
			float y = _freezeY == true ? _baseLabelScale.y : _baseLabelScale.y * xRatio;

			myLabel.transform.localScale = new Vector3(x, y, _baseLabelScale.z);
		} else {
			// reset the label scale in case we need to.
			myLabel.transform.localScale = _baseLabelScale;
		}
	}
}
