// Stand-in for Unity's UI components: plain state that the host shows and clicks.
namespace UnityEngine
{
	/// <summary>
	/// A separate component beside the Transform here, whereas Unity's RectTransform is itself the
	/// Transform.
	/// </summary>
	public class RectTransform : Component
	{
		public Vector2 sizeDelta, anchoredPosition;
		public Vector3 localScale { get => transform.localScale; set => transform.localScale = value; }
		public void SetParent(Transform p) => transform.SetParent(p);
		public void SetParent(Transform p, bool worldPositionStays) => transform.SetParent(p, worldPositionStays);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => GetComponent<RectTransform>() ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		public static InputField focused;
		public string text = "";
		public bool readOnly;
		public void ActivateInputField() => focused = this;
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 normalizedPosition;
	}
}
