// The Unity engine's stand-in: sprites, sounds, UI text, scene loading and the ad service.
using System;

namespace UnityEngine {

    public struct Bounds {
        public Vector3 size;
    }

    /// <summary>
    /// Art is not rebuilt: a sprite is a blank placeholder of a given size.
    /// </summary>
    public class Sprite : Object {

        public Bounds bounds;

        public Sprite(string name, float width, float height) {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    /// <summary>
    /// Sound is not rebuilt: a clip is a name, and playing it prints that name.
    /// </summary>
    public class AudioClip : Object {
        public AudioClip(string name) {
            this.name = name;
        }
    }

    public class AudioSource : Component {

        public AudioClip clip;
        public bool loop;

        public void Play() {
            Console.WriteLine("sound: " + clip.name + (loop ? " (loop)" : ""));
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text;
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {

        /// <summary>
        /// At the end of the frame every object not kept goes and the host's builder of that
        /// scene makes the new one.
        /// </summary>
        public static void LoadScene(string sceneName) {
            Engine.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Advertisements {

    /// <summary>
    /// The ad service is not rebuilt: showing an ad prints that it was shown.
    /// </summary>
    public static class Advertisement {
        public static void Show() {
            Console.WriteLine("ad: an ad is shown");
        }
    }
}
