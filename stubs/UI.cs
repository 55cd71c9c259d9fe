// Stand-in for the Unity engine, not the engine: assets, sound, the animator and the UI types that
// the game's scripts use. Values are stored; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>
        /// Play does nothing in this stub, whereas Unity plays the clip through the source.
        /// </summary>
        public void Play() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// DrawLine draws nothing in this stub, whereas in Unity it draws in the editor's Scene
        /// view when called from gizmo callbacks.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>States named by their full path, with transitions on bool parameters, declared as a controller asset would.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<(string from, string to, string parameter, bool value)> transitions = new List<(string, string, string, bool)>();
        public string defaultState;

        public RuntimeAnimatorController AddTransition(string from, string to, string parameter, bool value)
        {
            transitions.Add((from, to, parameter, value));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [NonSerialized] Dictionary<string, bool> _parameters = new Dictionary<string, bool>();
        [NonSerialized] string _state;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                m_Controller = value;
                _state = null;
            }
        }

        string State => _state ?? m_Controller?.defaultState;

        public void SetBool(string name, bool value) => _parameters[name] = value;

        /// <summary>
        /// The trigger stays true until it is set false again, whereas Unity resets a trigger once
        /// a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;

        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => hash * 31 + c);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { fullPathHash = State == null ? 0 : StringToHash(State) };

        /// <summary>Follows the first transition out of the current state whose parameter has its value.</summary>
        internal void Evaluate()
        {
            var next = m_Controller?.transitions.FirstOrDefault(t => t.from == State && _parameters.GetValueOrDefault(t.parameter) == t.value);
            if (next?.to != null) _state = next.Value.to;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<(Object target, string method)> _persistent = new List<(Object, string)>();

        /// <summary>A listener saved with the scene or prefab, as the editor adds it; Instantiate points it at the clone.</summary>
        public void AddPersistentListener(Object target, string methodName) => _persistent.Add((target, methodName));

        internal UnityEventBase Clone(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method) in _persistent) copy._persistent.Add((remap(target), method));
            return copy;
        }

        /// <summary>A listener's exception comes out as it was thrown, as from a delegate.</summary>
        protected void InvokePersistent(object argument)
        {
            foreach (var (target, method) in _persistent.Where(p => p.target != null))
            {
                var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        UnityAction _listeners;

        public void AddListener(UnityAction call) => _listeners += call;

        public void Invoke()
        {
            InvokePersistent(null);
            _listeners?.Invoke();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> _listeners;

        public void AddListener(UnityAction<T0> call) => _listeners += call;

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            _listeners?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float minValue, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept within minValue and maxValue; a change is told to onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string sourceText) => text = sourceText;
    }
}
