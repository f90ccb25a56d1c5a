// Stands in for UnityEngine.UI's controls: Selectable, Button, InputField; they hold their values and
// their UnityEvents call the listeners.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;
        public bool interactable = true;

        public Image image
        {
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
        }

        public bool IsInteractable()
        {
            // Only the field counts here, unlike Unity, which also checks the interactable flags
            // of enclosing CanvasGroups.
            return interactable;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string textValue = "";

        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }
    }
}
