// Stand-in for the rest of the Unity engine that the game's scripts call: renderers, particles and
// animation (nothing is drawn), the screen and device, layers, player prefs, logging and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        internal bool emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // Nothing is drawn, so there are no live particles to clear.
        public void Clear()
        {
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public class Animator : Behaviour
    {
        // The state last played; stands in for the animation the engine would run.
        public string playingState { get; private set; }

        public void Play(string stateName)
        {
            playingState = stateName;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub isPlaying never turns false again, whereas in Unity it does when the clip
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with fixed defaults of 1920 by 1080, where Unity's width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    // The device's sensor: the host sets it.
    public static class Input
    {
        public static DeviceOrientation deviceOrientation { get; set; }
    }

    public struct LayerMask
    {
        private static readonly string[] s_BuiltInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>
        /// Only the built-in names are known here. A project-defined layer name gives -1 in this
        /// stub, where Unity returns its index.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_BuiltInLayers, layerName);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return s_Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Ints[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
