// Stand-in for UnityEngine.AudioSource and AudioClip: no sound, only the playing state and settings.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float panStereo;
        public bool loop;

        bool paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        // Playback is taken to start at once; no clip length is modelled.
        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Pause()
        {
            if (isPlaying) paused = true;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) isPlaying = true;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }
    }
}
