// Stand-in for Unity's UnityEngine.UI graphics and controls (Graphic, MaskableGraphic, Text, Image, RawImage,
// Button, Toggle, InputField, ScrollRect, ContentSizeFitter). A copy made by Instantiate starts with no
// event listeners, as in Unity, but a Button's persistent calls (set in the editor, here by the view's text form)
// are copied and call the copy's objects. They keep their values and draw nothing; an active
// Text prints "[UI] <path>: <text>" when its text changes, so a person can follow what the screen shows.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material mat;

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        // Never null, as in Unity: without its own material a graphic uses the shared default UI material.
        public Material material
        {
            get
            {
                if (mat != null) return mat;
                if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { mat = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                if (gameObject != null && gameObject.activeInHierarchy) Console.WriteLine("[UI] " + Path() + ": " + v);
            }
        }

        // Transform path from the root, e.g. Canvas/@UIPanel/UILoading/txtWarn.
        string Path()
        {
            string p = name;
            for (Transform t = transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled = 3 }
        public Type type { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1f;
        public bool fillClockwise { get; set; } = true;
        // Sprites are not rebuilt: the preferred size is the sprite's size as the view gives it (0 without).
        public float preferredWidth { get; set; }
        public float preferredHeight { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        internal List<object> calls = new List<object>();   // the persistent calls; Instantiate remaps their objects
        public ButtonClickedEvent onClick { get { ButtonClickedEvent e = Own<Button, ButtonClickedEvent>.Of(this); e.persistent = calls; return e; } }
    }

    public class Toggle : UIBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get { return Own<Toggle, ToggleEvent>.Of(this); } }

        // Setting a new value sends it to the listeners, as a click would.
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : UIBehaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string value = "";
        public OnChangeEvent onValueChanged { get { return Own<InputField, OnChangeEvent>.Of(this); } }

        public string text
        {
            get { return value; }
            set { string v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); }
        }
    }

    // Drag handling: content layout is not computed here, so the base handlers have nothing to move.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize = 2 }
        public FitMode horizontalFit { get; set; }
    }
}
