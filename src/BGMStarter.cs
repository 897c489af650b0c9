/*
 * Plays the attached AudioSource only when BGM is enabled in the shared settings.
 */
using UnityEngine;

public class BGMStarter : MonoBehaviour {
    void Awake() {
        AudioSource source = GetComponent<AudioSource>();
        if(source) {
            // Disabling the source when BGM is off keeps a play-on-awake clip from sounding.
            source.enabled = SharedSettings.common.enableBGM;
            if(SharedSettings.common.enableBGM) {
                source.Play();
            }
        } else {
            DebugUtil.LogWarning("Find not AudioSource");
        }
    }
}
