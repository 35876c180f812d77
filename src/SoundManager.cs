/*
 * Plays short effect clips through one non-looping AudioSource with PlayOneShot, so effects can
 * overlap without cutting each other off. The SOUND_ON preference mutes or unmutes the global
 * AudioListener and updates the linked toggle sprites. NewAudioSource builds a configured
 * AudioSource on a new child object, and MusicManager uses it too.
 */
using UnityEngine;

public class SoundManager : SingletonPrefab<SoundManager> {
    public         AudioClip    clickMenuClip;
    public         AudioClip    takeFromHeadClip;
    public         AudioClip    fireWorksClip;
    public         AudioClip    hintFromClip;
    public         AudioClip    hintToClip;
    public         AudioClip    loseClip;
    public         AudioClip    placeCardClip;
    public         AudioClip    takeCardClip;
    public         AudioClip    winClip;
    private        AudioSource  m_audioSourceMain;
    public         SFXToggle[]  toggleSpriteses;

    protected override void Awake () {
        base.Awake ();

        // Built with no clip and no autoplay; each PlayOneShot passes its own clip.
        m_audioSourceMain = NewAudioSource (gameObject, "Sound", 500, 500, 1f, null, false, false, false, false);
        m_audioSourceMain.enabled = true;

        UpdateSoundStats ();
    }

    public void PlayMenuClickSound () {
        m_audioSourceMain.PlayOneShot (clickMenuClip);
    }

    public void PlayTakeCardSound () {
        // Taking and dropping a card play at 0.3 of the source volume.
        m_audioSourceMain.PlayOneShot (takeCardClip, 0.3f);
    }

    public void PlayDropCardSound () {
        m_audioSourceMain.PlayOneShot (placeCardClip, 0.3f);
    }

    public void PlayTakeFromHeadSound () {
        m_audioSourceMain.PlayOneShot (takeFromHeadClip);
    }

    public void PlayParticleSound () {
        m_audioSourceMain.PlayOneShot (fireWorksClip);
    }

    public void PlayHintFromSound () {
        m_audioSourceMain.PlayOneShot (hintFromClip);
    }

    public void PlayHintToSound () {
        m_audioSourceMain.PlayOneShot (hintToClip);
    }

    public void PlayLoseSound () {
        m_audioSourceMain.PlayOneShot (loseClip);
    }

    public void PlayFinishSound () {
        m_audioSourceMain.PlayOneShot (winClip);
    }

    public void UpdateSoundStats () {
        var soundCondition = PlayerPrefsX.GetBool ("SOUND_ON", true);

        // AudioListener.volume is global, so this silences every source except those with
        // ignoreListenerVolume set, such as the music.
        AudioListener.volume = soundCondition ? 1 : 0;

        for (int i = 0; i < toggleSpriteses.Length; i++) {
            toggleSpriteses[i].Toggle (soundCondition);
        }
    }

    public static AudioSource NewAudioSource (GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip,
        bool loop, bool playNow, bool playOnAwake, bool destroyAfterFinished) {
        //Creating empty object
        var componentHolder = new GameObject (audioName);
        // The holder starts at go's position and rotation and becomes its child.
        componentHolder.transform.position = go.transform.position;
        componentHolder.transform.rotation = go.transform.rotation;
        componentHolder.transform.parent   = go.transform;

        //Creating audiosource into emptyObject
        var audioSource = componentHolder.AddComponent<AudioSource> ();
        audioSource.minDistance  = minDistance;
        audioSource.maxDistance  = maxDistance;
        audioSource.volume       = volume;
        audioSource.clip         = audioClip;
        audioSource.loop         = loop;
        audioSource.playOnAwake  = playOnAwake;
        // A spatialBlend of 0 makes the source fully 2D, so minDistance and maxDistance do not
        // change what is heard.
        audioSource.spatialBlend = 0;

        if (playNow) {
            audioSource.Play ();
        }

        //If destroy is checked, then we add code to destory on complete 
        if (destroyAfterFinished) {
            // With a clip, the holder is destroyed after clip.length seconds; without one, it is
            // destroyed at once.
            if (audioClip) {
                Destroy (componentHolder, audioClip.length);
            } else {
                Destroy (componentHolder);
            }
        }

        //Try to find the gameobject for all the audioSources, if it exist, parent to it, else create one
        if (go.transform.Find ("All Audio Sources")) {
            componentHolder.transform.SetParent (go.transform.Find ("All Audio Sources"));
        } else {
            componentHolder.transform.SetParent (go.transform, false);
        }

        return audioSource;
    }
}
