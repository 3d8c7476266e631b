// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, Text, RawImage, Button, Toggle,
// ToggleGroup, ScrollRect), UnityEngine.Events (UnityEvent with listeners wired in the editor,
// which Instantiate copies, and run-time listeners, which it does not), UnityEngine.EventSystems,
// UnityEngine.SceneManagement and UnityEngine.Video.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();

        /// <summary>Host side: wires a listener as the editor would; it is kept by Instantiate.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(((Object)call.Target, call.Method));

        internal UnityEventBase CloneFor(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (remap(p.target), p.method)).ToList();
            return copy;
        }

        protected void InvokePersistent(object arg)
        {
            foreach (var (target, method) in persistent.ToList())
            {
                if (!target) continue;
                try
                {
                    method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    Host.ReportException(e.InnerException ?? e);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var call in calls.ToList()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var call in calls.ToList()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field with no clamping, unlike Unity's Image, which keeps fillAmount between 0
        /// and 1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null)
                {
                    foreach (var other in Engine.behaviours.OfType<Toggle>().Where(t => t != this && t.group == group && t.isOn).ToList())
                    {
                        other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        /// <summary>
        /// Setting this does not move content, unlike Unity's ScrollRect, where setting it scrolls
        /// the content.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }
        public int pixelDragThreshold = 10;

        private void OnEnable() => current = this;

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Video
{
    /// <summary>Nothing is decoded: Prepare reports the clip ready at once.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public string url;
        public bool isLooping;
        public RenderTexture targetTexture;
        public event EventHandler prepareCompleted;
        /// <summary>
        /// Never raised in this stub, unlike Unity, which raises it when playback reaches the end
        /// of the clip.
        /// </summary>
        public event EventHandler loopPointReached;
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;

        public void Prepare() => prepareCompleted?.Invoke(this);

        public void Play() => playing = true;
    }
}
