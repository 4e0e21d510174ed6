using System.Collections;
using System.Collections.Generic;
using Sounds;
using UnityEngine;

namespace Music
{
    /// <summary>
    /// Crossfades one location track at a time over a separate main bass layer.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        public static MusicManager Instance;
        
        /// <summary>
        /// These are indices into music, so the array order set in the inspector must match them.
        /// </summary>
        public const int Credits = 0;
        public const int Deer = 1;
        public const int Spider = 2;
        public const int Skull = 3;
        public const int BodyClock = 4;
        public const int Octopus = 5;
        
        public const float FadeDuration = 5f;
        
        public AudioSource mainBass;

        public AudioSource[] music;

        private float[] _volumes;

        private AudioSource _activeMusic;

        private static readonly Dictionary<AudioSource, int> _fades = new Dictionary<AudioSource, int>();

        private void Awake()
        {
            Instance = this;

            // Keeps each track's configured volume as its fade-in target, because fades overwrite
            // volume.
            _volumes = new float[music.Length];
            for (int i = 0; i < _volumes.Length; i++)
            {
                _volumes[i] = music[i].volume;
            }
        }

        public void TransitionTo(int index)
        {
            Debug.LogWarning($"Transition to {index}");
            // The first call plays the track at its current volume, with no fade.
            if (_activeMusic != null)
            {
                // The old track fades to silence and stops. The new one starts at zero and rises
                // to its stored volume over the same 5 s.
                StartCoroutine(StartFade(_activeMusic, FadeDuration, 0f, true));

                music[index].volume = 0f;
                music[index].Play();
                StartCoroutine(StartFade(music[index], FadeDuration, _volumes[index], false));
            }
            else
            {
                music[index].Play();
            }

            _activeMusic = music[index];
        }

        public void StartMainBass()
        {
            // The current volume becomes the fade target, so the bass must start out set to its
            // full level.
            var targetVolume = mainBass.volume;
            mainBass.volume = 0f;
            mainBass.Play();
            StartCoroutine(StartFade(mainBass, FadeDuration, targetVolume, false));
        }

        public void PlayCredits()
        {
            StartCoroutine(StartFade(_activeMusic, FadeDuration, 0f, true));
            StartCoroutine(StartFade(mainBass, FadeDuration, 0f, true));
            music[Credits].volume = 0f;
            music[Credits].Play();
            // Credits fade in over twice FadeDuration, which is 10 s.
            StartCoroutine(StartFade(music[Credits], FadeDuration * 2, _volumes[Credits], false));
        }
        
        /// <summary>
        /// Linear fade that starts from the source's present volume, so it can begin mid-level.
        /// With a 5 s duration the volume is halfway at 2.5 s. Lerp clamps past 1, so the last step
        /// lands exactly on target. A later fade on the same source takes over: this one then ends
        /// where it is and does not stop the source.
        /// </summary>
        public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume, bool stopAtEnd)
        {
            float time = 0f; // Initialize counter

            float startVolume = audioSource.volume; // Store starting volume

            var fade = _fades[audioSource] = _fades.GetValueOrDefault(audioSource) + 1;

            while (time < duration) // Loop for duration
            {
                time += Time.deltaTime; // Increment counter

                // Linearly interpolate volume
                audioSource.volume = Mathf.Lerp(startVolume, targetVolume, time / duration);

                yield return null;
                if (_fades[audioSource] != fade)
                {
                    yield break;
                }
            }

            if (stopAtEnd)
            {
                audioSource.Stop();
            }
        }
    }
}
