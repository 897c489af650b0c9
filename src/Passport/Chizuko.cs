/*
 * Shows and hides the guide's balloon through static calls on the one instance that Awake
 * registers, so callers need no reference, and calls made while none exists do nothing. Update
 * counts down the timer that ShowMessage sets for an Error message and hides the balloon when it
 * runs out.
 */
using UnityEngine;

/// <summary>
/// 案内キャラクター（ちずこ）の吹き出し
/// The balloon shows the localised text of a key; an Error message goes away after its duration.
/// </summary>
public class Chizuko : MonoBehaviour
{
    public static Chizuko theInstance { get; private set; }

    [SerializeField]
    private GameObject _balloon;

    [SerializeField]
    private UILabel _label;

    private float _hideTimer;

    public bool isShow
    {
        get { return _balloon.activeSelf; }
    }

    public static void ShowMessage(string key, MessageType type)
    {
        ShowMessage(key, type, 0);
    }

    public static void ShowMessage(string key, MessageType type, float duration)
    {
        if (theInstance == null)
        {
            return;
        }
        theInstance._label.text = Localization.instance.Get(key);
        theInstance._balloon.SetActive(true);
        // Info messages, and Error messages with zero duration (which the two-argument overload
        // passes), stay until HideMessage; an Error with 3 hides after about three seconds.
        theInstance._hideTimer = (type == MessageType.Error) ? duration : 0;
    }

    public static void HideMessage()
    {
        if (theInstance == null)
        {
            return;
        }
        theInstance._balloon.SetActive(false);
        theInstance._hideTimer = 0;
    }

    void Awake()
    {
        theInstance = this;
        _balloon.SetActive(false);
    }

    void OnDestroy()
    {
        // A newer instance may already hold the slot, so only the registered one clears it.
        if (theInstance == this)
        {
            theInstance = null;
        }
    }

    void Update()
    {
        if (_hideTimer > 0)
        {
            _hideTimer -= Time.deltaTime;
            if (_hideTimer <= 0)
            {
                HideMessage();
            }
        }
    }
}
