/*
 * Pushes a serialized sorting layer name and order onto every Renderer on this object. Awake and
 * OnValidate both send the stored fields through the property setters, so, with ExecuteInEditMode,
 * changes made in the inspector apply in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour {

	[SerializeField, SortingLayer]
	private string layerName = "Default";

	[SerializeField]
	private int orderInLayer;

	private Renderer _renderer;

	void Awake() {
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	void OnValidate() {
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	/// <summary>
	/// The setter loops over every Renderer on the object, not just one.
	/// </summary>
	public string LayerName {
		get {
			return layerName;
		}
		set {
			layerName = value;
			foreach (Renderer _renderer in GetComponents<Renderer>()) {
				_renderer.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer {
		get {
			return orderInLayer;
		}
		set {
			orderInLayer = value;
			foreach (Renderer _renderer in GetComponents<Renderer>()) {
				_renderer.sortingOrder = orderInLayer;
			}
		}
	}
}

class SortingLayerAttribute : PropertyAttribute { }
