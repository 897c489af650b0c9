/*
 * Shows the selected country's names in two labels and draws a red leader line from the right
 * screen edge, past the wider label, down to the flag's base. SetFlagObject fills the labels and
 * finds the flag's "flagCountryName" child; Begin replays the label tweens and restarts the line
 * timer, while End fades the labels out and stops the line. OnGUI draws only when Begin has run,
 * the panel is shown and a label transform is set; TweenerFinished clears the flag references.
 * Start caches the labels and cameras, so it must run before Begin, End or ShowInfoPanel.
 */
using UnityEngine;


namespace SpinningGlobe
{
	public class SGCountryInfoPanel : MonoBehaviour
	{
		private bool _isBegin;
		private float _timeCounter;
		private bool _isShow;

		private SGFlagObject _flag;

		private Transform _currenFlagLabelTransform;
		private GameObject _selectedInfo1;
		private GameObject _selectedInfo2;
		private Transform _selectedInfo1Transform;
		private Transform _selectedInfo2Transform;
		private Camera _mainCamera;
		private Camera _guiCamera;
		
		private Vector2[] _lineVertex = new Vector2[3];

		Vector3 _offsetFlagOffset;
		Color _lineCol;


		// Use this for initialization
		void Start ()
		{
			_selectedInfo1 = SGHierarchy.GetSelectedCountryInfo1();
			_selectedInfo1Transform = _selectedInfo1.transform;

			_selectedInfo2 = SGHierarchy.GetSelectedCountryInfo2();
			_selectedInfo2Transform = _selectedInfo2.transform;

			_mainCamera = SGHierarchy.GetMainCamera().camera;
			_guiCamera = SGHierarchy.GetGUICamera().camera;

			_lineCol = new Color(1.0f, 0.2f, 0.2f, 0.4f);
			_offsetFlagOffset = new Vector3(0.0f,-0.4f,0.0f);
		}

		void Update(){ }

		public void SetFlagObject(SGFlagObject flag){
			if(flag == null){
				return;
			}

			_flag = flag;

			Country country = flag.country;

			_currenFlagLabelTransform = flag.gameObject.transform.Find("flagCountryName");

			GameObject go;
			go = SGHierarchy.GetSelectedCountryInfo1();
			go.GetComponent<UILabel>().text = country.countryName;

			go = SGHierarchy.GetSelectedCountryInfo2();
			// The second label shows the English name only when it differs, so the same text is
			// never shown twice.
			if(country.countryEngName != country.countryName){
				go.GetComponent<UILabel>().text = country.countryEngName;
			}else{
				go.GetComponent<UILabel>().text = string.Empty;
			}
		}

		public void Begin(){
			TweenAlpha alpha; TweenPosition position;
			alpha = _selectedInfo1.GetComponent<TweenAlpha>();
			alpha.Play(true);
			// Reset after Play rewinds the tween, so it replays from its start each time Begin is
			// called.
			alpha.Reset();
			position = _selectedInfo1.GetComponent<TweenPosition>();
			position.Play(true);
			position.Reset();

			alpha = _selectedInfo2.GetComponent<TweenAlpha>();
			alpha.Play(true);
			alpha.Reset();
			position = _selectedInfo2.GetComponent<TweenPosition>();
			position.Play(true);
			position.Reset();

			// Restarting the counter replays the line animation in OnGUI from its first segment.
			_timeCounter = 0.0f;

			_isBegin = true;
			_isShow = true;


		}

		public void End(){
			TweenAlpha alpha;
			alpha = _selectedInfo1.GetComponent<TweenAlpha>();
			alpha.Play(false);

			alpha = _selectedInfo2.GetComponent<TweenAlpha>();
			alpha.Play(false);

			// Clearing _isBegin stops the line at once while the labels are still fading.
			_isBegin = false;
		}

		void TweenerFinished(UITweener tweener){
			_isShow = false;
			_flag = null;
			_currenFlagLabelTransform = null;
		}

		public void ShowInfoPanel(bool show){
			_isShow = show;

			TweenAlpha alpha;
			alpha = _selectedInfo1.GetComponent<TweenAlpha>();
			alpha.Play(show);

			alpha = _selectedInfo2.GetComponent <TweenAlpha>();
			alpha.Play(show);
		}

		void OnGUI(){
			// OnGUI runs for layout and input events as well; drawing only on Repaint keeps
			// _timeCounter advancing once per drawn frame.
			if(Event.current == null || Event.current.type != EventType.Repaint){
				return;
			}

			if(!_isBegin || !_isShow || _currenFlagLabelTransform == null){
				return;
			}

			UILabel infoLabel1 = _selectedInfo1.GetComponent<UILabel>();
			UILabel infoLabel2 = _selectedInfo2.GetComponent<UILabel>();

			// Label widths in world units: scale times the label's relative size.
			float sizeL1 = _selectedInfo1Transform.lossyScale.x * infoLabel1.relativeSize.x;
			float sizeL2 = _selectedInfo2Transform.lossyScale.x * infoLabel2.relativeSize.x;

			float longSize = (sizeL1 > sizeL2)? sizeL1 : sizeL2;
			Transform longestTransform = (sizeL1 > sizeL2)? _selectedInfo1Transform : _selectedInfo2Transform;

			Vector3 LabelPos = _guiCamera.WorldToScreenPoint(longestTransform.position + new Vector3(-longSize, 0.0f,0.0f));
			// longSize becomes the pixel distance from the right screen edge to a point one
			// label-width left of the wider label, plus a 30 pixel margin. Example: width 1024 and
			// LabelPos.x 800 give 254, so the bend sits at x 770.
			longSize = Screen.width - LabelPos.x + 30.0f;

			Vector3 flagPos = _mainCamera.WorldToScreenPoint(_flag.GetBaseWorldPosition());

			Vector3 LabelPos2 = _guiCamera.WorldToScreenPoint((_selectedInfo1Transform.position + _selectedInfo2Transform.position) * 0.5f );
			// WorldToScreenPoint counts y from the bottom and GUI counts from the top, hence the
			// flip.
			float LabelY = Screen.height - LabelPos2.y; 


			_lineVertex[0].x = Screen.width;
			_lineVertex[0].y = LabelY;

			_lineVertex[1].x = Screen.width-longSize;
			_lineVertex[1].y = LabelY;

			_lineVertex[2].x = flagPos.x;
			_lineVertex[2].y = Screen.height - flagPos.y;


			// The line grows over half a second: until 0.25 s the horizontal part stretches from
			// the edge to the bend, from 0.25 to 0.5 s the second part reaches toward the flag,
			// after that both are drawn whole. At 0.125 s the bend sits halfway along.
			_timeCounter += Time.deltaTime;
			if(_timeCounter <= 0.25f){
				_lineVertex[1] = CYREVIK.Tween.InterpVector2(CYREVIK.TweenF.Linear, _timeCounter / 0.25f, _lineVertex[0], _lineVertex[1]);

				GUIDrawing2D.DrawLine(
					_lineVertex[0],
					_lineVertex[1],
					_lineCol, 3.0f);
			}
			if(0.25f < _timeCounter && _timeCounter < 0.5f){
				_lineVertex[2] = CYREVIK.Tween.InterpVector2(CYREVIK.TweenF.Linear, (_timeCounter - 0.25f) / 0.25f, _lineVertex[1], _lineVertex[2]);
			}
			if(0.25f < _timeCounter){
				GUIDrawing2D.DrawLine(_lineVertex[0],_lineVertex[1],_lineCol, 3.0f);	
				GUIDrawing2D.DrawLine(_lineVertex[1],_lineVertex[2],_lineCol, 3.0f);	
			}
		}
	}
}
