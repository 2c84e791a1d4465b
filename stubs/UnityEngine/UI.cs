// Stand-in for the Unity engine: UI (UnityEngine.UI), events (UnityEngine.Events) and the event system
// (UnityEngine.EventSystems). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity events and UI controls that only keep values and call listeners; selection changes
    /// send deselect, then select, to enabled handlers.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        GameObject selected;
        bool selecting;

        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting => selecting;

        void OnEnable()
        {
            current = this;
        }

        // The old selection's handlers get OnDeselect, the new one's OnSelect
        public void SetSelectedGameObject(GameObject selection)
        {
            // A call made while already selecting just returns; Unity also logs an error for it.
            if (selecting || selection == selected)
                return;
            selecting = true;
            BaseEventData data = new BaseEventData();
            Execute<IDeselectHandler>(selected, h => h.OnDeselect(data));
            selected = selection;
            Execute<ISelectHandler>(selected, h => h.OnSelect(data));
            selecting = false;
        }

        static void Execute<T>(GameObject target, Action<T> call)
        {
            if (target != null)
                foreach (T handler in target.components.OfType<T>().Where(h => (h as Behaviour).isActiveAndEnabled).ToList())
                    call(handler);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        // the hover look: nothing is drawn
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // 0 to 1; onValueChanged when it changes
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
