/*
 * Switches a SpriteStudio sprite on this GameObject between an idle animation played once and an
 * action animation, looking both up by name in the "SpriteStudioDatabase" scene object. setup
 * resolves the database and sprite lazily, so every entry point calls it first and returns if
 * either is missing. playAction plays the action five times, and its finish callback stopAction
 * returns to idle.
 */
using UnityEngine;

public class CharaAction : MonoBehaviour {
    public string nomalanime;
    public string actionanime;

    private SsAssetDatabase ssDataBase;
    private SsSprite target;

    void Awake() {
        setup ();
    }

    // Use this for initialization
    void Start () {
        setDefault ();
    }

    // Update is called once per frame
    void Update () {
    }

    void playAction() {
        setup ();
        if (target == null || ssDataBase == null) {
            return;
        }

        target.Animation = ssDataBase.GetAnime (actionanime);
        target.PlayCount = 5;
        target.Play ();

        // When the five repeats end, the sprite calls stopAction, which restores the idle
        // animation.
        target.AnimationFinished = stopAction;
    }

    public void stopAction( SsSprite sprite ) {
        setup ();
        if (target == null || ssDataBase == null) {
            return;
        }

        target.Pause ();
        target.Animation = ssDataBase.GetAnime (nomalanime);
        target.PlayCount = 1;
        target.Play ();
    }

    public void setDefault() {
        setup ();
        if (target == null || ssDataBase == null) {
            return;
        }

        target.Pause ();
        target.Animation = ssDataBase.GetAnime (nomalanime);
        target.PlayCount = 1;
        target.Play ();
    }

    /// <summary>
    /// Each lookup runs only while its field is still null, so later calls skip found objects and
    /// keep retrying missing ones.
    /// </summary>
    public void setup() {
        if (ssDataBase == null) {
            GameObject database = GameObject.Find ("SpriteStudioDatabase");
            if (database != null) {
                ssDataBase = database.GetComponent<SsAssetDatabase> ();
            }
        }
        if (target == null) {
            target = (SsSprite)gameObject.GetComponent ("SsSprite");
        }
    }
}
