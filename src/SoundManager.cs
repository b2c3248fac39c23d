using System.Collections;
using UnityEngine;

namespace RProject
{
    /// <summary>
    /// Plays the effect clips by index and the background music. Effects are silent while the
    /// player has sound off; the music follows GameManager.isEnableMusic.
    /// </summary>
    public class SoundManager : SingletonMono<SoundManager>
    {
        /// <summary>
        /// Pitch of the clips that ask for it; raised by the pass combo and set back to 1 for each
        /// mission.
        /// </summary>
        public static float pitch = 1f;

        public AudioClip[] audioClips;
        public AudioSource effectSource;
        public AudioSource musicSource;

        public void PlayAudio2D(int index)
        {
            PlayAudio2D(index, 0f);
        }

        public void PlayAudio2D(int index, float delay)
        {
            PlayAudio2D(index, delay, 0f, false);
        }

        /// <summary>
        /// With isChangePitch the clip plays at pitch 1 + pitchUp, otherwise at 1.
        /// </summary>
        public void PlayAudio2D(int index, float delay, float pitchUp, bool isChangePitch)
        {
            if (index < 0 || index >= audioClips.Length)
                return;
            if (isChangePitch)
            {
                pitch = 1f + pitchUp;
            }
            if (delay > 0)
            {
                StartCoroutine(PlayDelayed(audioClips[index], delay, isChangePitch ? pitch : 1f));
            }
            else
            {
                Play(audioClips[index], isChangePitch ? pitch : 1f);
            }
        }

        IEnumerator PlayDelayed(AudioClip clip, float delay, float clipPitch)
        {
            yield return new WaitForSeconds(delay);
            Play(clip, clipPitch);
        }

        /// <summary>
        /// The setting is read when the clip plays, so a delayed clip queued before the saved
        /// settings were loaded stays silent too.
        /// </summary>
        void Play(AudioClip clip, float clipPitch)
        {
            if (!SingletonMono<GameManager>.instance.userData.isEnableSound)
                return;
            effectSource.pitch = clipPitch;
            effectSource.PlayOneShot(clip);
        }

        public void SetSoundBG()
        {
            if (SingletonMono<GameManager>.instance.isEnableMusic)
            {
                if (!musicSource.isPlaying)
                {
                    musicSource.loop = true;
                    musicSource.Play();
                }
            }
            else
            {
                musicSource.Stop();
            }
        }
    }
}
