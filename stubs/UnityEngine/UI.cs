// Stand-in for the Unity engine's UI and events: texts, images, buttons, toggles and mesh effects.
// Nothing is drawn; a graphic's mesh is built only when the host asks for it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// The engine's mesh rebuild: a quad one unit tall in the graphic's colour, two triangles, run
        /// through the object's mesh effects.
        /// </summary>
        public List<UIVertex> BuildMesh()
        {
            var quad = new List<UIVertex>();
            foreach (var corner in new[] { new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 1), new Vector3(1, 1), new Vector3(1, 0), new Vector3(0, 0) })
            {
                quad.Add(new UIVertex { position = corner, color = color });
            }
            var mesh = new VertexHelper();
            mesh.AddUIVertexTriangleStream(quad);
            foreach (BaseMeshEffect effect in gameObject.components.OfType<BaseMeshEffect>()) effect.ModifyMesh(mesh);
            mesh.GetUIVertexStream(quad);
            return quad;
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Keeps exactly one of its toggles on; switching off the one that is on is not allowed.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (value != null) value.toggles.Add(this);
            }
        }

        /// <summary>
        /// Raises onValueChanged only when the value changes. In a group, turning one on turns
        /// the others off, and the one that is on can't be turned off.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.toggles.Any(t => t != this && t.m_IsOn)) return;
                m_IsOn = value;
                if (value && m_Group != null)
                    foreach (Toggle other in m_Group.toggles.ToArray()) if (other != this) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> vertices)
        {
            vertices.Clear();
            vertices.AddRange(stream);
        }

        public void Clear() { stream.Clear(); }

        public void AddUIVertexTriangleStream(List<UIVertex> vertices) { stream.AddRange(vertices); }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive() { return enabled && gameObject.activeInHierarchy; }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
