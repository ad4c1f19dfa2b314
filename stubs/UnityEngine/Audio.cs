// Stand-in for the engine's audio: nothing is heard, each sound played is logged by its clip name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            Played(clip);
        }

        /// <summary>
        /// The delay is ignored here; the engine starts the clip that many samples later.
        /// </summary>
        public void Play(ulong delay)
        {
            Played(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Played(clip);
        }

        private static void Played(AudioClip clip)
        {
            if (clip == null)
                return;
            bool muted = AudioListener.volume <= 0 || AudioListener.pause;
            EngineHost.Log("sound: " + clip.name + (muted ? " (muted)" : string.Empty));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }
}
