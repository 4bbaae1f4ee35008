/*
 * Lets a mesh quad stand in for a sprite. The sorting layer and order are kept as serialized
 * values and reach the renderer only when ApplySortingOrder is called, and ApplyPixelsToUnits
 * scales the transform from the size of the material's main texture.
 */
using UnityEngine;

/// <summary>
/// Имитирует работу SpriteRenderer
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class PseudoSpriteRenderer : MonoBehaviour
{
	[SerializeField]
	private int m_orderInLayer;

	[SerializeField]
	private string m_sortingLayer = "Default";

	[SerializeField]
	private int m_pixelsToUnits = 1;

	[SerializeField]
	private Vector3 m_uniformScale = Vector3.one;

	public string SortingLayer
	{
		get { return m_sortingLayer; }
		set { m_sortingLayer = value; }
	}

	public int OrderInLayer
	{
		get { return m_orderInLayer; }
		set { m_orderInLayer = value; }
	}

	public int PixelsToUnits
	{
		get { return m_pixelsToUnits; }
		private set { m_pixelsToUnits = value; }
	}

	public Vector3 UniformScale
	{
		get { return m_uniformScale; }
		private set { m_uniformScale = value; }
	}

	/// <summary>
	/// Each access calls GetComponent again; nothing is cached.
	/// </summary>
	public MeshFilter MeshFilter
	{
		get { return GetComponent<MeshFilter>(); }
	}

	public MeshRenderer MeshRenderer
	{
		get { return GetComponent<MeshRenderer>(); }
	}

	public void ApplySortingOrder()
	{
		renderer.sortingLayerName = SortingLayer;
		renderer.sortingOrder = OrderInLayer;
	}

	public void ApplyPixelsToUnits(int pixelsToUnits, Vector3 uniformScale)
	{
		Texture texture = renderer.sharedMaterial.mainTexture;
		// Width and height use integer division before scaling, so a 250-pixel texture at 100
		// pixels per unit gives 2, not 2.5; pixelsToUnits of 0 throws DivideByZeroException.
		transform.localScale = new Vector3(texture.width / pixelsToUnits * uniformScale.x, texture.height / pixelsToUnits * uniformScale.y, pixelsToUnits * uniformScale.z);
		PixelsToUnits = pixelsToUnits;
		UniformScale = uniformScale;
	}
}
