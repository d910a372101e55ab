// Stands in for Unity's UI package: graphics, text, images, the graphic raycaster and the event-system types it uses.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		// Where it lies on the screen, set by the code building a scene; the raycaster hits it only there.
		public Rect screenRect;
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1;

		// Kept within 0..1, as the engine does.
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class GraphicRaycaster : MonoBehaviour
	{
		// Every active, enabled Graphic under this object whose screenRect holds the position is hit, the last in hierarchy order first.
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			for (int i = graphics.Length - 1; i >= 0; i--)
				if (graphics[i].enabled && graphics[i].gameObject.activeInHierarchy && graphics[i].screenRect.Contains(eventData.position))
					resultAppendList.Add(new RaycastResult { gameObject = graphics[i].gameObject });
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class PointerEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
