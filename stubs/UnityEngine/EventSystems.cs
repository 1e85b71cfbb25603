// Stand-in for Unity's event system: the pointer handler interfaces, PointerEventData, and the
// host's pointer that the start moves over objects by name (hover, click, drag).
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>-1 the left button, -2 the right.</summary>
        public int pointerId = -1;
        public Vector2 position;
        public Camera pressEventCamera;
    }

    /// <summary>The host's pointer. Events go to the first object, from the target up its parents, that handles them.</summary>
    public static class Pointer
    {
        static GameObject hovered, dragged;
        static Vector2 position;

        static Vector2 ScreenOf(GameObject go) => RectTransformUtility.WorldToScreenPoint(null, go.transform.position);

        /// <summary>False where an ICanvasRaycastFilter on the target or a parent turns the point down.</summary>
        static bool Hits(GameObject go, Vector2 at)
        {
            for (GameObject g = go; g != null; g = g.transform.parent?.gameObject)
                foreach (Component c in g.components.Where(c => c is ICanvasRaycastFilter && Engine.Live(c)).ToList())
                    if (!Safe(() => ((ICanvasRaycastFilter)c).IsRaycastLocationValid(at, null))) return false;
            return true;
        }

        /// <summary>Runs a handler as the event system does: an exception is logged, not thrown.</summary>
        static bool Safe(Func<bool> handler)
        {
            try { return handler(); }
            catch (Exception e)
            {
                Engine.LogException(e);
                return false;
            }
        }

        static void Execute<T>(GameObject go, int pointerId, Action<T, PointerEventData> call)
        {
            var data = new PointerEventData { pointerId = pointerId, position = position };
            for (GameObject g = go; g != null; g = g.transform.parent?.gameObject)
            {
                var handlers = g.components.Where(c => c is T && Engine.Live(c)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) Safe(() => { call(h, data); return true; });
                return;
            }
        }

        public static void Hover(GameObject go)
        {
            if (hovered == go) return;
            if (hovered) Execute<IPointerExitHandler>(hovered, -1, (h, e) => h.OnPointerExit(e));
            hovered = go;
            position = ScreenOf(go);
            if (Hits(go, position)) Execute<IPointerEnterHandler>(go, -1, (h, e) => h.OnPointerEnter(e));
        }

        /// <summary>Enter, down, up and click with the left (-1) or right (-2) button.</summary>
        public static void Click(GameObject go, int pointerId)
        {
            Hover(go);
            position = ScreenOf(go);
            if (!Hits(go, position)) return;
            Execute<IPointerDownHandler>(go, pointerId, (h, e) => h.OnPointerDown(e));
            Execute<IPointerUpHandler>(go, pointerId, (h, e) => h.OnPointerUp(e));
            Execute<IPointerClickHandler>(go, pointerId, (h, e) => h.OnPointerClick(e));
        }

        /// <summary>Begins dragging go from where it stands (unless it is already dragged), then moves the pointer to a screen pixel.</summary>
        public static void Drag(GameObject go, Vector2 to)
        {
            if (dragged != go)
            {
                Drop();
                position = ScreenOf(go);
                if (!Hits(go, position)) return;
                dragged = go;
                Execute<IBeginDragHandler>(go, -1, (h, e) => h.OnBeginDrag(e));
            }
            position = to;
            Execute<IDragHandler>(dragged, -1, (h, e) => h.OnDrag(e));
        }

        public static void Drop()
        {
            if (dragged) Execute<IEndDragHandler>(dragged, -1, (h, e) => h.OnEndDrag(e));
            dragged = null;
        }

        internal static void Reset()
        {
            hovered = null;
            dragged = null;
        }
    }
}
