// A plain stand-in for Unity's engine: cameras and sprites keep their settings; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    /// <summary>Art is not shipped: a sprite is a blank placeholder with its bounds.</summary>
    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public struct Bounds
    {
        public Vector3 min;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class PixelPerfectCamera : Behaviour
    {
        public int assetsPPU = 100;

        /// <summary>Snaps x and y to the nearest 1/assetsPPU and keeps z.</summary>
        public Vector3 RoundToPixel(Vector3 position) =>
            new Vector3((float)Math.Round(position.x * assetsPPU) / assetsPPU, (float)Math.Round(position.y * assetsPPU) / assetsPPU, position.z);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
