/*
 * Sets the UI language on Awake, opens the passport dialog on Start, and handles the start-game
 * button by loading the Title scene.
 */
using UnityEngine;
using Passport;

public class PassportSceneManager : MonoBehaviour
{
    void Awake()
    {
        Localization.instance.currentLanguage = SharedSettings.common.language.ToString();
    }

    void Start()
    {
        PassportSceneHirarchy.Camera3D().gameObject.SetActive(true);

        var passport = PassportSceneHirarchy.Passport();
        var passportDialog = passport.GetComponent<PassportDialog>();

        passportDialog.ShowDialog();
    }

    void Update()
    {

    }

    void OnClickStartGame(GameObject go)
    {
        // Disabling the collider stops repeat clicks while the scene loads.
        go.collider.enabled = false;
		
        var sceneChange = SceneChange.GetGlobalThisComponent();
        if (sceneChange.sceneHistroyList.Count > 0)
        {
            // Clearing history leaves no earlier scene to return to.
            sceneChange.sceneHistroyList.Clear();
        }
		
        SceneChange.GetGlobalThisComponent().StartLoadLevel("Title");
    }
}
