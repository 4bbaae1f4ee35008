/*
 * Draws the background quad and, while mask mode is on, turns the occluder silhouette held in
 * RenderTexture into a blurred _Mask texture on the shared material. UseMask switches the shader
 * between the MASK and SIMPLE keywords, and OccluderPosistion gives the blur its centre.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BackgroundRenderer : PseudoSpriteRenderer
{
	[HideInInspector]
	[SerializeField]
	private Material m_radialBlurMaterial;

	private bool m_useMask;

	public RenderTexture RenderTexture
	{
		get;
		set;
	}

	public Vector2 OccluderPosistion
	{
		get;
		set;
	}

	public Material RadialBlurMaterial
	{
		get { return m_radialBlurMaterial; }
		set { m_radialBlurMaterial = value; }
	}

	public bool UseMask
	{
		get { return m_useMask; }
		set
		{
			m_useMask = value;
			ChangeRendererMode();
		}
	}

	void Start()
	{
		OccluderPosistion = new Vector2(0, 0);
	}

	void OnWillRenderObject()
	{
		if (!UseMask)
		{
			return;
		}

		if (RenderTexture == null)
		{
			return;
		}

		// Both temporaries match the source's size, depth and format. The radial blur material
		// then runs twice, with the second Blit reading the first pass's output.
		RenderTexture passForwardRenderTexture = RenderTexture.GetTemporary(RenderTexture.width,
			RenderTexture.height, RenderTexture.depth, RenderTexture.format);
		RenderTexture passBlurRenderTexture = RenderTexture.GetTemporary(RenderTexture.width,
			RenderTexture.height, RenderTexture.depth, RenderTexture.format);

		RadialBlurMaterial.SetFloat("_PosX", OccluderPosistion.x);
		RadialBlurMaterial.SetFloat("_PosY", OccluderPosistion.y);

		Graphics.Blit(RenderTexture, passForwardRenderTexture, RadialBlurMaterial);
		Graphics.Blit(passForwardRenderTexture, passBlurRenderTexture, RadialBlurMaterial);

		renderer.sharedMaterial.SetTexture("_Mask", passBlurRenderTexture);

		RenderTexture.ReleaseTemporary(passForwardRenderTexture);
		RenderTexture.ReleaseTemporary(passBlurRenderTexture);
	}

	private void ChangeRendererMode()
	{
		// The keywords are set on sharedMaterial, so every renderer that shares that material
		// changes mode as well.
		if (UseMask)
		{
			renderer.sharedMaterial.EnableKeyword("MASK");
			renderer.sharedMaterial.DisableKeyword("SIMPLE");
		}
		else
		{
			renderer.sharedMaterial.EnableKeyword("SIMPLE");
			renderer.sharedMaterial.DisableKeyword("MASK");
		}
	}
}
