// Stand-in for the Unity engine (UnityEngine): RectTransform, a Transform with a rectangle (size, anchors, pivot) held, not laid out.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
