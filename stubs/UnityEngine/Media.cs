// Stand-in for Unity's camera, art and sound: an orthographic Camera; Sprite, AudioClip and
// RuntimeAnimatorController as named blank placeholders; an AudioSource that prints what it plays
// (the speaker); an Animator that keeps its controller and bools; a SpriteRenderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        Rect rect;
        bool rectSet;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public Rect pixelRect
        {
            get { return rectSet ? rect : new Rect(0, 0, Screen.width, Screen.height); }
            set { rect = value; rectSet = true; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float vx = (position.x - r.x) / r.width * 2 - 1, vy = (position.y - r.y) / r.height * 2 - 1;
            Vector3 c = transform.position;
            return new Vector3(c.x + vx * orthographicSize * r.width / r.height, c.y + vy * orthographicSize, position.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { PlayOneShot(clip); }

        /// <summary>The speaker: prints the clip. The scene's load frame plays nothing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && !Engine.loading)
                Engine.Out.WriteLine("sound: " + clip.name);
        }

        public void Pause() { }
        public void UnPause() { }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }
}
