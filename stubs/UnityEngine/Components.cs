// Stand-in for the Unity engine: renderers, animators, cameras and audio.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Component
    {
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class Camera : Component
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;
        int startFrame;

        /// <summary>
        /// Here a clip that does not loop stays playing for clip.length in 0.02-second frames,
        /// ignoring pitch, unlike Unity.
        /// </summary>
        public bool isPlaying => playing && (loop || (Time.frameCount - startFrame) * Physics.step < clip.length);

        public void Play()
        {
            playing = true;
            startFrame = Time.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
