// Stand-in for the Unity engine's audio clips, audio sources and particle systems: nothing sounds or
// shows; what plays and what is emitted is recorded for the host.
using System.Collections.Generic;

namespace UnityEngine {

    public class AudioClip : Object {}

    public class AudioSource : Behaviour {
        /// <summary>
        /// The name of every clip played, in order.
        /// </summary>
        public static List<string> played = new List<string>();

        public float volume = 1;
        public bool playOnAwake;
        public bool loop;
        public AudioClip clip;
        public bool isPlaying;

        public void Play() {
            if (enabled && clip != null) {
                isPlaying = true;
                played.Add(clip.name);
            }
        }

        public void PlayOneShot(AudioClip clip, float volume) {
            if (enabled) {
                played.Add(clip.name);
            }
        }
    }

    public class ParticleSystem : Component {
        public int emitted;

        public void Emit(int count) {
            emitted += count;
        }
    }
}
