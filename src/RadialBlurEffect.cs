/*
 * Camera effect that each frame draws only the occluder's mesh into a reduced-size RenderTexture.
 * It passes that texture and the occluder's normalised screen position to a BackgroundRenderer,
 * which blurs them into its mask. EffectEnabled gates the per-frame work and is mirrored into
 * BackgroundRenderer.UseMask. BackgroundRenderer, Occluder and the pixel-or-nothing material must
 * be assigned before Start and OnPreRender use them.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RadialBlurEffect : MonoBehaviour
{
	/// <summary>
	/// Each value is the divisor Start applies to the screen size; High on a 1920x1080 screen gives
	/// a 480x270 texture.
	/// </summary>
	public enum Quality
	{
		Ultra = 2,
		High = 4,
		Fair = 8,
		Low = 16
	}

	[SerializeField, HideInInspector]
	private BackgroundRenderer m_backgroundRenderer;

	[SerializeField, HideInInspector]
	private PseudoSpriteRenderer m_occluder;

	[SerializeField, HideInInspector]
	private Material m_pixelOrNothingMaterial;

	[HideInInspector, SerializeField]
	private bool m_effectEnabled;

	[HideInInspector, SerializeField]
	private Quality m_renderQuality = Quality.Ultra;

	private Vector2 m_occluderPosition;
	private Material m_pixelOrNothingMaterialInstance;

	public RenderTexture RenderTexture
	{
		get;
		private set;
	}

	public Quality RenderQuality
	{
		get
		{
			return m_renderQuality;
		}
		set
		{
			// Start reads the quality once to size the texture, so a change during play is refused
			// with a warning instead of stored.
			if (!Application.isPlaying)
			{
				m_renderQuality = value;
			}
			else
			{

				string error = string.Format(
						"You've just set 'RadialBlurEffect.RenderQuality = {0}, " +
						"this has no effect because you're in play mode",
						value.ToString()
				);
				Debug.LogWarning(error);
			}
		}
	}

	public Material PixelOrNothingMaterial
	{
		get { return m_pixelOrNothingMaterial; }
		set { m_pixelOrNothingMaterial = value; }
	}

	public BackgroundRenderer BackgroundRenderer
	{
		get { return m_backgroundRenderer; }
		set { m_backgroundRenderer = value; }
	}

	public PseudoSpriteRenderer Occluder
	{
		get { return m_occluder; }
		set { m_occluder = value; }
	}

	public bool EffectEnabled
	{
		get
		{
			return m_effectEnabled;
		}
		set
		{
			m_effectEnabled = value;

			if (BackgroundRenderer != null)
			{
				BackgroundRenderer.UseMask = m_effectEnabled;
			}
		}
	}

	void Start()
	{
		RenderTexture = new RenderTexture(Screen.width / (int)m_renderQuality, Screen.height / (int)m_renderQuality, 0, RenderTextureFormat.ARGB32);
		RenderTexture.Create();

		BackgroundRenderer.GetComponent<BackgroundRenderer>().RenderTexture = RenderTexture;

		m_pixelOrNothingMaterialInstance = Instantiate(m_pixelOrNothingMaterial) as Material;
		m_occluderPosition = new Vector2();

		BackgroundRenderer.UseMask = EffectEnabled;

		// The keywords go on the instance, which OnPreRender draws with, not on the shared asset.
		m_pixelOrNothingMaterialInstance.EnableKeyword("ALPHA_PASS");
		m_pixelOrNothingMaterialInstance.DisableKeyword("COLOR_PASS");
	}

	void OnDestroy()
	{
		if (RenderTexture != null)
		{
			RenderTexture.Release();
			Destroy(RenderTexture);
		}

		Destroy(m_pixelOrNothingMaterialInstance);
	}

	void OnPreRender()
	{
		if (!EffectEnabled)
		{
			return;
		}

		var occluderScreenPoint = camera.WorldToScreenPoint(Occluder.transform.position);
		// The screen point is normalised to 0..1 and clamped, so x 2400 on a 1920-wide screen
		// gives 1.25, clamped to 1.
		m_occluderPosition.Set(Mathf.Clamp01(occluderScreenPoint.x / Screen.width), Mathf.Clamp01(occluderScreenPoint.y / Screen.height));

		m_backgroundRenderer.OccluderPosistion = m_occluderPosition;

		// The previous active target is saved here and restored after drawing, so later rendering
		// goes back to its own target.
		RenderTexture prevRenderTexture = RenderTexture.active;
		RenderTexture.active = RenderTexture;
		Graphics.SetRenderTarget(RenderTexture);
		// Clearing to transparent black leaves alpha zero everywhere the occluder is not drawn.
		GL.Clear(true, true, new Color(0, 0, 0, 0));

		m_pixelOrNothingMaterialInstance.mainTexture = m_occluder.MeshRenderer.sharedMaterial.mainTexture;
		m_pixelOrNothingMaterialInstance.SetPass(0);

		Graphics.DrawMeshNow(m_occluder.MeshFilter.mesh, Occluder.transform.localToWorldMatrix);

		RenderTexture.active = prevRenderTexture;

		BackgroundRenderer.GetComponent<BackgroundRenderer>().RenderTexture = RenderTexture;
	}
}
