// Stand-in for the Unity engine (UnityEngine): the maths, pixels, input, camera, physics bodies,
// sound and animation types that the game's scripts use. There is no physics simulation and
// nothing is drawn: sounds and animations are printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public float sqrMagnitude { get { return x * x + y * y; } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f) {
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion {
        /// <summary>
        /// identity here is the all-zero quaternion, whereas Unity's identity has w = 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds {
        public Vector3 size;
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
    }

    public static class Mathf {
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }

        /// <summary>
        /// max is never reached here, since NextDouble is below 1, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public class Texture2D : Object {
        private Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() {
            return (Color[])pixels.Clone();
        }

        /// <summary>The block's rows from the bottom up, as Unity lays them out.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++) {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors) {
            pixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// Apply does nothing in this stub, whereas Unity's Apply uploads the set pixels to the
        /// graphics card.
        /// </summary>
        public void Apply() {
        }
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>In units of 100 pixels.</summary>
        public Bounds bounds { get { return new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0f) }; } }

        /// <summary>
        /// pivot is ignored in this stub, unlike Unity, which stores it in the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public static class Screen {
        /// <summary>
        /// The screen is a fixed 720 by 1280 here, where Unity reports the real window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;

        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 center = transform.position;
            // z is returned as given, whereas Unity treats it as the distance in front of the
            // camera and adds it to the camera's position.
            return new Vector3(center.x + (p.x - Screen.width / 2f) * unitsPerPixel, center.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }
    }

    public enum KeyCode {
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The keys and touches of the current frame, set by the host.</summary>
    public static class Input {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum ForceMode2D {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints2D {
        None,
        FreezeRotation = 4
    }

    /// <summary>No simulation: AddForce only adds up the force.</summary>
    public class Rigidbody2D : Component {
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        public Vector2 force;

        /// <summary>
        /// mode is ignored, so an impulse and a force add up alike, whereas Unity applies an
        /// impulse at once and a force over the step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            this.force = this.force + force;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D {
        public float radius;
    }

    public class BoxCollider2D : Collider2D {
    }

    public class Collision2D {
        public GameObject gameObject;
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class TrailRenderer : Behaviour {
    }

    public static class AudioListener {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour {
        public void Play() { Debug.Log("sound " + name + " plays"); }
        public void Stop() { Debug.Log("sound " + name + " stops"); }
    }

    public class Animator : Behaviour {
        public void Play(string stateName) { Debug.Log(name + " animates " + stateName); }
        public void Stop() { Debug.Log(name + " stops animating"); }
    }

    /// <summary>Passes each call to the active platform.</summary>
    public static class Social {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
