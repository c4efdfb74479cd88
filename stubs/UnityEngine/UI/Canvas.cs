// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer: they keep the values set (CanvasGroup gates interaction and raycasts).
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        float _alpha = 1f;
        public float GetAlpha() => _alpha;
        public void SetAlpha(float alpha) { _alpha = alpha; }
    }
}
