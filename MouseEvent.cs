/*
 * Turns a mouse press and release seen in OnGUI into one of four swipe direction codes for an
 * optional receiver. Start sets pixel thresholds from the screen size. A press records the start
 * point, and the release compares it with the end point, testing left, right, up and down in that
 * order. Each release reports at most one direction, and none if the stroke is too short or too
 * slanted.
 */
using UnityEngine;

public class MouseEvent : MonoBehaviour {

	enum MouseStatus
	{
		MouseStatusNull = 0,
		MouseStatusDown = 1,
		MouseStatusUp = 2,
	};

	public enum MouseDragEvent
	{
		Up = 1024,
		Down = 1025,
		Left = 1026,
		Right = 1027,
	}

	/// <summary>
	/// Equals 1026, the Left code, for callers that compare the int passed to onMouseDrag.
	/// </summary>
	public const int DIR_LEFT = (int)MouseDragEvent.Left;

	public interface MouseEventRecver {
		void onMouseDrag (int direction);
	};
	
	private int m_mousestu;
	private int m_xmin, m_xmax,m_ymin,m_ymax;
	private int m_locwidth1, m_locheight1;
	private MouseEventRecver m_recver = null;

	// Use this for initialization
	void Start () {
		m_mousestu = (int)MouseStatus.MouseStatusNull;
		Debug.Log ("Screen Size: " + Screen.width.ToString() + " X " + Screen.height.ToString());
		// On a 1920x1080 screen, a horizontal swipe needs more than 320 px across with under 180
		// px of vertical drift. A vertical swipe needs more than 270 px with under 192 px of
		// sideways drift.
		m_xmax = Screen.width / 6;
		m_xmin = Screen.width / 10;
		m_ymax = Screen.height / 4;
		m_ymin = Screen.height / 6;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI ()
	{
		if (Event.current != null) {
			if (Event.current.type == EventType.MouseDown) {
				m_mousestu = (int)MouseStatus.MouseStatusDown;
				m_locwidth1 = (int)Event.current.mousePosition.x;
				m_locheight1 = (int)Event.current.mousePosition.y;
			} else if (Event.current.type == EventType.MouseDrag) {
				m_mousestu = (int)MouseStatus.MouseStatusUp;
			} else if (Event.current.type == EventType.MouseUp) {
				m_mousestu = (int)MouseStatus.MouseStatusNull;
				if (m_locwidth1 - Event.current.mousePosition.x > m_xmax
				    && Mathf.Abs(m_locheight1 - Event.current.mousePosition.y) < m_ymin) {
					Debug.Log ("Drag Left.");
					onMouseDrag((int)MouseDragEvent.Left);
				} else if (Event.current.mousePosition.x - m_locwidth1 > m_xmax
				           && Mathf.Abs(m_locheight1 - Event.current.mousePosition.y) < m_ymin) {
					Debug.Log ("Drag Right.");
					onMouseDrag((int)MouseDragEvent.Right);
				} else if (m_locheight1 - Event.current.mousePosition.y > m_ymax
				           && Mathf.Abs(m_locwidth1 - Event.current.mousePosition.x) < m_xmin) {
					Debug.Log ("Drag Up.");
					onMouseDrag((int)MouseDragEvent.Up);
				} else if (Event.current.mousePosition.y - m_locheight1 > m_ymax
				           && Mathf.Abs(m_locwidth1 - Event.current.mousePosition.x) < m_xmin) {
					Debug.Log ("Drag Down.");
					onMouseDrag((int)MouseDragEvent.Down);
				} 
				// The start point is cleared, so a release with no new press measures from (0,0).
				m_locwidth1 = 0;
				m_locheight1 = 0;
			}
		
		}
	}

	public void SetRecver(MouseEventRecver recver)
	{
		m_recver = recver;
	}

	void onMouseDrag (int type)
	{
		// With no receiver set, the gesture is only logged.
		if (m_recver != null) {
			m_recver.onMouseDrag (type);
		}
	}
}
