/*
 * Plays one looping background track, picked at random from GameConstructor's music list, on a
 * child AudioSource built by SoundManager.NewAudioSource. The MUSIC_ON preference sets its volume
 * to 0.6 or 0 and updates the linked toggle sprites. FadeIn and FadeOut ramp that volume over time
 * in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using CyneVik;
using CyneVik.GameConstructor;
using UnityEngine;

public class MusicManager : SingletonPrefab<MusicManager> {
    private AudioSource                                            m_audioSourceMain;
    private AudioSource                                            currentAudoSourceMusic;
    private const  float                                           maxMusicVolume = 0.6f;
    public         SFXToggle[]                                     toggleSpriteses;

    protected override void Awake () {
        base.Awake ();

        m_audioSourceMain =
            SoundManager.NewAudioSource (gameObject, "Music", 500, 500, maxMusicVolume, SingletonPrefab<GameConstructor>.Instance.musicMain.GetRandomElement (), true, true, true, false);
        m_audioSourceMain.enabled = true;
        SeMainMusic ();
    }

    public void UpdateMusicStatus () {
        // Needs SeMainMusic to have set currentAudoSourceMusic first, which Awake does. Ignoring
        // AudioListener.volume keeps the music independent of SoundManager's mute.
        currentAudoSourceMusic.ignoreListenerVolume = true;
        currentAudoSourceMusic.volume             = GetVolumeMusic ();

        var musicCondition = PlayerPrefsX.GetBool ("MUSIC_ON", true);

        for (int i = 0; i < toggleSpriteses.Length; i++) {
            toggleSpriteses[i].Toggle (musicCondition);
        }
    }

    private float GetVolumeMusic () {
        return PlayerPrefsX.GetBool ("MUSIC_ON", true) ? maxMusicVolume : 0;
    }

    public void SeMainMusic () {
        currentAudoSourceMusic         = m_audioSourceMain;
        currentAudoSourceMusic.enabled = true;
        UpdateMusicStatus ();
    }

    #region Fade

    enum Fade {
        In,
        Out
    }

    public void FadeIn () {
        // Fades in only from silence and only while music is enabled, so it never drops a playing
        // track back to zero.
        if (currentAudoSourceMusic.volume <= 0 && PlayerPrefsX.GetBool ("MUSIC_ON", true)) {
            StartCoroutine (FadeAudio (1, Fade.In));
        }
    }

    public void FadeOut () {
        if (currentAudoSourceMusic.volume >= maxMusicVolume && PlayerPrefsX.GetBool ("MUSIC_ON", true)) {
            StartCoroutine (FadeAudio (1, Fade.Out));
        }
    }

    IEnumerator FadeAudio (float time, MusicManager.Fade fadeType) {
        float start = fadeType == Fade.In ? 0.0f : GetVolumeMusic ();
        float end   = fadeType == Fade.In ? GetVolumeMusic () : 0.0f;
        float i     = 0.0f;
        float step  = 1.0f / time;
        // i grows by deltaTime / time on each pass, and Lerp clamps i to 1, so the last pass lands
        // exactly on end. Example: a time of 1 with 0.02 s frames takes about 50 passes. With
        // Time.timeScale at 0, deltaTime is 0 and the fade stalls.
        while (i <= 1.0f) {
            i                                  += step * Time.deltaTime;
            currentAudoSourceMusic.volume = Mathf.Lerp (start, end, i);
            yield return new WaitForSeconds (step * Time.deltaTime);
        }
    }

    #endregion
}
