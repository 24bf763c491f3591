// Stand-in for the Unity engine: AudioSource and MovieTexture (keep clip and play state; no sound, no video).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // A legacy video. The placeholder has no frames (duration 0): after Play() it reports playing
    // during the first frame in which it is asked, and has ended from the next frame on; a video
    // the host gives a duration plays for that many seconds.
    public class MovieTexture : Texture
    {
        private bool started;
        private int seenFrame = -1;
        private AudioClip sound;
        private float startTime;

        public float duration { get; set; }
        public AudioClip audioClip { get { if (sound == null) sound = new AudioClip(); return sound; } }

        public bool isPlaying
        {
            get
            {
                if (!started) return false;
                if (seenFrame < 0) seenFrame = Time.frameCount;
                if (Time.frameCount == seenFrame || Time.time - startTime < duration) return true;
                started = false;
                return false;
            }
        }

        public void Play() { if (!started) { started = true; seenFrame = -1; startTime = Time.time; } }
        public void Stop() { started = false; }
    }
}
