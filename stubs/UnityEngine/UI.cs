// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// the components the scripts and prefabs use, with their serialized values as plain fields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    /// <summary>The listeners the inspector holds (persistent) and those added by code.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                var m = call.target.GetType().GetMethods().First(x => x.Name == call.methodName && x.GetParameters().Length == (call.argument == null ? 0 : 1));
                object arg = call.argument;
                if (arg != null && m.GetParameters()[0].ParameterType != arg.GetType() && !(arg is Object)) arg = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType);
                m.Invoke(call.target, arg == null ? null : new[] { arg });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg)
        {
            InvokePersistent();
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Gives the Image on the same object. Unity's Selectable.image returns the target graphic
        /// cast to Image.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable, EventSystems.IDragHandler
    {
        [Serializable] public class SliderEvent : Events.UnityEvent<float> { }
        public float minValue, maxValue = 1, value;
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>Moves the value to where the pointer is, across the screen's width.</summary>
        public void OnDrag(EventSystems.PointerEventData eventData)
        {
            // Maps the pointer's x across the whole screen width and always raises onValueChanged.
            // Unity's Slider maps within its own rect and raises the event only when the value
            // changes.
            value = Mathf.Lerp(minValue, maxValue, eventData.position.x / Screen.width);
            onValueChanged.Invoke(value);
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
