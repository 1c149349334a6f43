// A stand-in for the Unity engine: the UI controls and events that the scripts use. The host
// plays the user's clicks and typing on them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// This Toggle has no onValueChanged event, so turning it on, or turning the others of its
    /// group off, calls no listener; Unity's Toggle invokes onValueChanged on each change.
    /// </summary>
    public class Toggle : Selectable
    {
        bool on;

        public ToggleGroup group { get; set; }

        /// <summary>
        /// Turning a toggle on turns the others of its group off.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (value && group != null)
                    foreach (Toggle other in Resources.FindObjectsOfTypeAll<Toggle>())
                        if (other != this && other.group == group) other.on = false;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public IEnumerable<Toggle> ActiveToggles() =>
            Resources.FindObjectsOfTypeAll<Toggle>().Where(t => t.group == this && t.isOn);
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        /// <summary>
        /// A new value calls the listeners.
        /// </summary>
        public int value
        {
            get => current;
            set
            {
                // The new value is stored as given and is not clamped to the options' indices,
                // unlike Unity's Dropdown, which clamps it.
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
