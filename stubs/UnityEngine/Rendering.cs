// Stand-in for Unity's rendering components: plain holders of the state the scripts set and read
// (nothing is drawn), and Camera.main as the first active camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Unlike Unity, which returns the first enabled camera tagged MainCamera, this
                // stub ignores tags and the camera's enabled flag, and takes the first Camera on
                // any active object.
                return PlayerLoop.AllObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault();
            }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Material : Object
    {
    }

    public class MaterialPropertyBlock
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.colors = new Dictionary<string, Color>(colors);
        }
    }

    public class MeshRenderer : Component
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            properties.CopyTo(block);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            block.CopyTo(dest);
        }
    }

    public class LineRenderer : Component
    {
        public Material material = new Material();
        List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get { return positions.Count; }
            set { positions = Enumerable.Range(0, value).Select(i => i < positions.Count ? positions[i] : Vector3.zero).ToList(); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class TrailRenderer : Component
    {
        public float time = 5f;
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled,
    }

    public class SpriteRenderer : Component
    {
        public SpriteDrawMode drawMode;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the triggers set so far, in order, for the host to read.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Animation : Behaviour
    {
    }
}
