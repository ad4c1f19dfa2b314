// Stand-in for the engine's script base class: delayed calls, coroutines and the audio shortcut.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal int guiDepth;

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.Invoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }
    }

    // What StartCoroutine returns; another coroutine may yield it to wait for its end.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal bool done;
        internal int steppedFrame;
    }
}
