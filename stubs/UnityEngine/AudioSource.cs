// Stand-in for Unity's AudioSource (the engine and its sound device are not here): nothing is heard;
// each clip it is asked to play is recorded in order, for the host's part to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Every clip played on this source, oldest first.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}
