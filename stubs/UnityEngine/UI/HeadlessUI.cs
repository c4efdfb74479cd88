// Stand-in for the UI input of a player: clicks, typing and the text on screen, called by the headless command reader.
using System.Collections.Generic;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class HeadlessUI
    {
        static GameObject s_pointed;

        // The object the pointer is over, while it is active and receives raycasts.
        public static GameObject Pointed => s_pointed != null && s_pointed.activeInHierarchy && ReceivesRaycasts(s_pointed.transform) ? s_pointed : null;

        internal static void Reset() { s_pointed = null; EventSystem.current = null; }

        // The pointer moves onto an object: the one it leaves hears pointer exit, the new one pointer enter.
        public static void Point(GameObject go)
        {
            GameObject left = Pointed;
            s_pointed = go;
            if (left != null) foreach (var h in Handlers<IPointerExitHandler>(left)) h.OnPointerExit(new PointerEventData());
            if (Pointed != null) foreach (var h in Handlers<IPointerEnterHandler>(go)) h.OnPointerEnter(new PointerEventData());
        }

        // A click as the event system delivers it: pointer down, then pointer click, each to the first object
        // up from the clicked one that handles it. Nothing reaches an inactive object or one under a CanvasGroup
        // that blocks no raycasts. Button and Toggle answer the click themselves.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !ReceivesRaycasts(go.transform)) return;
            var data = new PointerEventData();
            foreach (var h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(data);
            foreach (var h in Handlers<IPointerClickHandler>(go)) h.OnPointerClick(data);
        }

        // Typing into an input field, then leaving it: the text is set (firing onValueChanged), then onEndEdit.
        // On a dropdown the text picks the option that reads so; on a slider it is the value it is dragged to.
        public static void Type(GameObject go, string text)
        {
            if (go != null && go.GetComponent<Dropdown>() is Dropdown dropdown && dropdown.IsActive() && dropdown.IsInteractable())
            {
                int option = dropdown.options.FindIndex(o => o.text == text);
                if (option >= 0) dropdown.value = option;
                return;
            }
            if (go != null && go.GetComponent<Slider>() is Slider slider && slider.IsActive() && slider.IsInteractable())
            {
                if (float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v)) slider.value = v;
                return;
            }
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable()) return;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
        }

        // The screen: one line "<path>: <text>" for every active and enabled Text or TMP text.
        public static IEnumerable<string> Texts()
        {
            foreach (MaskableGraphic g in Object.FindObjectsOfType<MaskableGraphic>())
                if (g.isActiveAndEnabled && (g is Text || g is TMP_Text)) yield return Line(g, g is Text t ? t.text : ((TMP_Text)g).text);
        }

        static string Line(Component c, string text)
        {
            string path = c.gameObject.name;
            for (Transform p = c.transform.parent; p != null; p = p.parent) path = p.gameObject.name + "/" + path;
            return path + ": " + text.Replace("\r", "").Replace("\n", "\\n");
        }

        static bool ReceivesRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        // The handlers of the first object, from go upward, that has an enabled component handling T.
        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var found = new List<T>();
            for (Transform t = go.transform; t != null && found.Count == 0; t = t.parent)
                foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>())
                    if (b is T h && b.isActiveAndEnabled) found.Add(h);
            return found;
        }
    }
}
