/*
 * Lets the user drag a guide rectangle over the captured photo and crops that region into a
 * fixed-size texture. On enable, the canvas is rescaled to the raw texture's aspect, and the guide
 * is sized to cover CameraImageCropSize pixels of it and then centred. Update runs a small
 * press/drag state machine, and MoveGuide keeps the guide inside the canvas. OK stores the crop in
 * trimedTexture and opens page 5; Cancel returns to page 4.
 */
using UnityEngine;
using Passport;

public class PassportCropPage : PassportPopupPageBase
{
    private enum InputState
    {
        None,
        Pressed,
        Dragging,
    }

    [SerializeField] Camera _camera;

    /// <summary>
    /// The scene's canvas scale is captured once in Awake, so every enable rescales from the same
    /// baseline rather than from the last adjusted scale.
    /// </summary>
    Vector3 _canvasScaleOrg;

    InputState _inputState;
    Vector3 _startMousePos;
    Vector3 _startGuidePos;

    Transform CameraCanvas { get { return transform.FindChild("CameraCanvas"); } }
    Transform PhotoGuide { get { return transform.FindChild("PhotoGuide"); } }

    void Awake()
    {
        _canvasScaleOrg = CameraCanvas.localScale;
    }

    void OnEnable()
    {
        current = this;

        DebugUtil.Assert(PassportTemporarySettings.shared.rawTexture);
        CameraCanvas.renderer.material.mainTexture = PassportTemporarySettings.shared.rawTexture;

        var width_ = PassportTemporarySettings.shared.rawTexture.width;
        var height_ = PassportTemporarySettings.shared.rawTexture.height;

        var orgAspect = _canvasScaleOrg.x / _canvasScaleOrg.y;
        var targetAspect = (float)width_ / height_;
        var scale = _canvasScaleOrg;
        // If the image is narrower than the canvas, the original height is kept; otherwise the
        // width is kept. For example, a 16x9 canvas with a 640x480 image has aspect 1.33 < 1.78,
        // so x becomes 640*9/480 = 12.
        if (targetAspect < orgAspect)
        {
            scale.x = width_ * _canvasScaleOrg.y / height_;
        }
        else if (targetAspect > orgAspect)
        {
            scale.y = height_ * _canvasScaleOrg.x / width_;
        }

        CameraCanvas.localScale = scale;

        // Guide size in canvas units is the crop size in pixels times canvas units per texture
        // pixel, so the guide covers exactly the region that CropPhoto copies.
        var pscale = Vector3.one;
        pscale.x = scale.x * CameraImageCropSize.width / width_;
        pscale.y = scale.y * CameraImageCropSize.height / height_;
        PhotoGuide.localScale = pscale;
        PhotoGuide.localPosition = new Vector3(0, 0, PhotoGuide.localPosition.z);

        Chizuko.ShowMessage("PP_PageCrop_Chizuko", MessageType.Info);
    }

    void OnClickOK()
    {
        this.CropPhoto();

        Chizuko.HideMessage();

        gameObject.SetActive(false);
        PassportSceneHirarchy.PopupPage(5).gameObject.SetActive(true);
    }

    void OnClickCancel()
    {
        Chizuko.HideMessage();

        gameObject.SetActive(false);
        PassportSceneHirarchy.PopupPage(4).gameObject.SetActive(true);
    }

    void Update()
    {
        // Dragging needs the primary button held and at most one touch; a second touch falls into
        // the release branch and ends the drag.
        if (Input.GetMouseButton(0) &&
            Input.touchCount <= 1)
        {
            if (_inputState == InputState.None)
            {
                _inputState = InputState.Pressed;
                _startMousePos = _camera.ScreenToWorldPoint(Input.mousePosition);

                // The hit area is the guide's half-size plus a margin of 10, compared against the
                // guide's local position. A press outside it stays in Pressed and cannot start a
                // drag until the button is released.
                var guideHalf = new Vector2(
                    PhotoGuide.localScale.x * 0.5f + 10.0f,
                    PhotoGuide.localScale.y * 0.5f + 10.0f);
                if (Mathf.Abs(_startMousePos.x - PhotoGuide.localPosition.x) <= guideHalf.x &&
                    Mathf.Abs(_startMousePos.y - PhotoGuide.localPosition.y) <= guideHalf.y)
                {
                    DebugUtil.Log("start dragging");
                    _inputState = InputState.Dragging;
                    _startGuidePos = PhotoGuide.localPosition;
                }
            }
            else if (_inputState == InputState.Dragging)
            {
                var currentMousePos = _camera.ScreenToWorldPoint(Input.mousePosition);
                // The offset is measured from the press point, not from the previous frame, which
                // is why MoveGuide adds it to the guide's start position.
                var diff = currentMousePos - _startMousePos;
                this.MoveGuide(diff);
            }
        }
        else
        {
            if (_inputState == InputState.Dragging ||
                _inputState == InputState.Pressed)
            {
                _inputState = InputState.None;
                DebugUtil.Log("end dragging");
            }
        }
    }

    void MoveGuide(Vector3 delta)
    {
        delta += _startGuidePos;

        // The guide's centre may move by half the size difference on each axis. For example, a
        // canvas 12 wide and a guide 4 wide give range 4, so x stays within -4..4.
        var range = (CameraCanvas.localScale - PhotoGuide.localScale) * 0.5f;
        //clamp delta to CameraCanvas range
        delta.x = delta.x < -range.x ? -range.x : (delta.x > range.x ? range.x : delta.x);
        delta.y = delta.y < -range.y ? -range.y : (delta.y > range.y ? range.y : delta.y);
        // Z is taken from the guide itself, so only x and y follow the drag.
        delta.z = PhotoGuide.localPosition.z;

        PhotoGuide.localPosition = delta;
    }

    void CropPhoto()
    {
        var oldWidth = PassportTemporarySettings.shared.rawTexture.width;
        var oldHeight = PassportTemporarySettings.shared.rawTexture.height;
        var half = new Vector2(CameraCanvas.localScale.x * 0.5f, CameraCanvas.localScale.y * 0.5f);
        // fx and fy are the guide's top-left corner, measured from the canvas's left and top edges
        // in canvas units.
        var fx = half.x + (PhotoGuide.localPosition.x - PhotoGuide.localScale.x * 0.5f);
        var fy = half.y - (PhotoGuide.localPosition.y + PhotoGuide.localScale.y * 0.5f);
        // Canvas units are converted to texture pixels. For example, a left edge 3 units in on a
        // canvas 12 wide over a 640 px texture gives fx = 3*640/12 = 160.
        fx = fx * oldWidth / CameraCanvas.localScale.x;
        fy = fy * oldHeight / CameraCanvas.localScale.y;

        var tex = new Texture2D(CameraImageCropSize.width, CameraImageCropSize.height, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Trilinear;
        tex.wrapMode = TextureWrapMode.Clamp;
        for (int y = 0; y < CameraImageCropSize.height; ++y)
        {
            // Rows are walked down from fy, while texture row 0 is at the bottom, so both the
            // source row and the destination row are counted from the top.
            var oldY = oldHeight - 1 - ((int)fy + y);
            for (int x = 0; x < CameraImageCropSize.width; ++x)
            {
                // Pixels are copied one at a time with truncated offsets, and nothing reaches the
                // GPU until Apply below.
                tex.SetPixel(x, CameraImageCropSize.height - 1 - y, PassportTemporarySettings.shared.rawTexture.GetPixel((int)fx + x, oldY));
            }
        }
        tex.Apply();


        // Pages 5 and 6 show this cropped texture in their photo frames.
        PassportTemporarySettings.shared.trimedTexture = tex;
    }
}
