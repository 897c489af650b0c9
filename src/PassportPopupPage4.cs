/*
 * Runs a live webcam preview and captures a still into PassportTemporarySettings.rawTexture. On
 * enable, the page clears the previous capture, prefers a front-facing device, shows the switch
 * button only when there are two or more cameras, and starts playback; with no camera it behaves
 * like Cancel. Update rescales the preview canvas and photo guide whenever the feed size changes,
 * and flips the UVs for rotated feeds. OK copies the current frame, reversed when rotated, stops
 * the camera and opens page 7; Cancel stops the camera, clears the capture and returns to page 3.
 */
using UnityEngine;

using Passport;

public class PassportPopupPage4 : PassportPopupPageBase
{
    /// <summary>
    /// Size and frame rate requested from the device; the delivered size can differ, and
    /// RebuildTexture adapts to it.
    /// </summary>
    [SerializeField] Vector2 _webcamRequestSize = new Vector2(640.0f, 360.0f);
    [SerializeField] int _cameraFPS = 12;

    WebCamDevice _webcamDevice;
    WebCamTexture _webcamTexture;
    /// <summary>
    /// The last feed size applied to the canvas; StopCamera zeroes it, so a new feed's first frame
    /// triggers a resize.
    /// </summary>
    Vector2 _prevWebcamSize;

    Vector3 _canvasScaleOrg;

    Transform CameraCanvas { get { return transform.FindChild("CameraCanvas"); } }
    Transform PhotoGuide { get { return transform.FindChild("PhotoGuide"); } }

    /// <summary>
    /// Any nonzero rotation angle counts as flipped, and it is handled as a 180-degree turn both in
    /// the preview UVs and in the captured pixels.
    /// </summary>
    bool isWebCameraFlipping { get { return _webcamTexture && _webcamTexture.videoRotationAngle != 0; } }

    void Awake()
    {
        // Non-positive sizes from the inspector fall back to 640x360.
        if (_webcamRequestSize.x <= 0 ||
            _webcamRequestSize.y <= 0)
        {
            _webcamRequestSize = new Vector2(640.0f, 360.0f);
        }
        _canvasScaleOrg = CameraCanvas.localScale;
    }

    void OnEnable()
    {
        current = this;

        // The earlier capture is cleared first, so a cancelled session leaves no stale photo.
        PassportTemporarySettings.shared.rawTexture = null;

        var devices = WebCamTexture.devices;
        DebugUtil.Log("camera deveices count: " + devices.Length);
        if (devices.Length <= 0)
        {
            DebugUtil.LogWarning("webカメラがありません");
            OnClickCancel();
            return;
        }

        var switchButton = transform.FindChild("BtnSwitch");
        switchButton.gameObject.SetActive(devices.Length >= 2);

        // Starts with the first device, then switches to the first front-facing one found.
        _webcamDevice = devices[0];
        foreach(var device in devices)
        {
            if (device.isFrontFacing)
            {
                _webcamDevice = device;
                break;
            }
        }


        PlayCamera(_webcamDevice.name);
    }

    void OnClickSwitchCamera()
    {
        var devices = WebCamTexture.devices;
        if (devices.Length <= 0)
        {
            DebugUtil.LogWarning("webカメラがありません");
            OnClickCancel();
            return;
        }

        foreach (var device in devices)
        {
            // Picks the first device facing the other way; if every camera faces the same way,
            // nothing changes.
            if (_webcamDevice.isFrontFacing != device.isFrontFacing)
            {
                _webcamDevice = device;
                PlayCamera(_webcamDevice.name);
                break;
            }
        }
    }

    void OnClickOK()
    {
        // Capture waits until the feed is playing and RebuildTexture has attached it to the
        // canvas.
        if (_webcamTexture == null || !_webcamTexture.isPlaying ||
            CameraCanvas.renderer.material.mainTexture == null)
        {
            DebugUtil.Log("waiting for webcam texture");
            return;
        }

        //Save and make 
        var tex = new Texture2D(_webcamTexture.width, _webcamTexture.height);
        // Reversing the whole pixel array turns the image 180 degrees. For example, a 2x2 image
        // [a,b,c,d] becomes [d,c,b,a].
        var colors = _webcamTexture.GetPixels();
        if (isWebCameraFlipping)
        {
            var reversed = new Color[colors.Length];
            var lastIndex = reversed.Length - 1;
            foreach (var color in colors)
            {
                reversed[lastIndex] = color;
                lastIndex -= 1;
            }
            tex.SetPixels(reversed);
        }
        else
        {
            tex.SetPixels(colors);
        }
        tex.Apply();

        PassportTemporarySettings.shared.rawTexture = tex;

        //stop
        StopCamera();

        //confirm
        GotoPage(7);
    }

    void OnClickCancel()
    {
        //stop
        StopCamera();

        //reset
        PassportTemporarySettings.shared.rawTexture = null;

        //go back
        GotoPage(3);
    }

    void Update()
    {
        if (_webcamTexture != null &&
            _webcamTexture.isPlaying &&
            _webcamTexture.didUpdateThisFrame)
        {
            // Only frames that carry new data run the resize check and the UV update.
            this.RebuildTexture();
        }
    }

    void RebuildTexture()
    {
        if (_prevWebcamSize.x != _webcamTexture.width ||
            _prevWebcamSize.y != _webcamTexture.height)
        {
            DebugUtil.Log(string.Format("texture resize: {0} x {1}", _webcamTexture.width, _webcamTexture.height));

            // Same aspect fit as the crop page. For example, a 16x9 canvas with a 360x640 portrait
            // feed keeps the height and gives x = 360*9/640, about 5.06.
            var orgAspect = _canvasScaleOrg.x / _canvasScaleOrg.y;
            var targetAspect = (float)_webcamTexture.width / _webcamTexture.height;
            var scale = _canvasScaleOrg;
            if (targetAspect < orgAspect)
            {
                scale.x = _webcamTexture.width * _canvasScaleOrg.y / _webcamTexture.height;
            }
            else if (targetAspect > orgAspect)
            {
                scale.y = _webcamTexture.height * _canvasScaleOrg.x / _webcamTexture.width;
            }

            CameraCanvas.localScale = scale;

            // The feed is attached only here, so OnClickOK refuses to capture until the first
            // sized frame arrives.
            CameraCanvas.renderer.material.mainTexture = _webcamTexture;
            _prevWebcamSize.x = _webcamTexture.width;
            _prevWebcamSize.y = _webcamTexture.height;

            // Uses the same formula as the crop page, so the guide previews the area that will be
            // cropped at this feed size.
            var pscale = Vector3.one;
            pscale.x = scale.x * CameraImageCropSize.width / _webcamTexture.width;
            pscale.y = scale.y * CameraImageCropSize.height / _webcamTexture.height;
            PhotoGuide.localScale = pscale;
        }

        if (isWebCameraFlipping)
        {
            // A scale of -1 with an offset of 1 maps u to 1-u and v to 1-v, which shows the feed
            // turned 180 degrees.
            CameraCanvas.renderer.material.mainTextureScale = -Vector2.one;
            CameraCanvas.renderer.material.mainTextureOffset = Vector2.one;
        }
        else
        {
            CameraCanvas.renderer.material.mainTextureScale = Vector2.one;
            CameraCanvas.renderer.material.mainTextureOffset = Vector2.zero;
        }
    }

    void StopCamera()
    {
        if (_webcamTexture != null && _webcamTexture.isPlaying)
        {
            _webcamTexture.Stop();
        }
        // Detaching the texture makes OnClickOK wait again until RebuildTexture reattaches it.
        CameraCanvas.renderer.material.mainTexture = null;
        _prevWebcamSize = Vector2.zero;
    }

    void PlayCamera(string deviceName)
    {
        //文字列でしか選択できないようです
        StopCamera();
        // The previous WebCamTexture is destroyed before a new one is built for the named device.
        Destroy(_webcamTexture);
        DebugUtil.Log("camera name: " + deviceName);
        _webcamTexture = new WebCamTexture(deviceName, (int)_webcamRequestSize.x, (int)_webcamRequestSize.y, _cameraFPS);
        _webcamTexture.Play();

        // Logs the requested size; the real size is known only once frames arrive.
        DebugUtil.Log(string.Format("texture size: {0} x {1}", _webcamTexture.requestedWidth, _webcamTexture.requestedHeight));
    }
}
