/*
 * Static controller for the level-finish effect. Start spawns an occluder and portal particles at
 * the finish portal, and when the occluder's EndEventOccluder fires OnStart, the radial blur on
 * the main camera is aimed at the background and that occluder and switched on. _isStart lets
 * Start run only once until Reset clears it, and DeInit turns the effect off and destroys what was
 * spawned.
 */
using UnityEngine;

public class SuperEffectManager
{
	private static RadialBlurEffect _radialBlurEffect;

	private static GameObject _occluder;
	private static GameObject _particles;

	private static bool _isStart = false;

	public static BackgroundRenderer BackgroundRenderer
	{
		get;
		set;
	}

	public static RadialBlurEffect RRadialBlurEffect
	{
		get
		{
			// Unity's == treats a destroyed component as null, so an effect lost along with its
			// camera is looked up again on Camera.main.
			if ((_radialBlurEffect == null) && (Camera.main != null))
			{
				_radialBlurEffect = Camera.main.GetComponent<RadialBlurEffect>();
			}
			
			return _radialBlurEffect;
		}
	}

	public static void Init()
	{
		RRadialBlurEffect.EffectEnabled = false;
	}

	public static void Reset()
	{
		_isStart = false;
		RRadialBlurEffect.EffectEnabled = false;
	}

	public static void Start(PortalSetup finishPortal)
	{
		if(_isStart)
		{
			return;
		}

		_isStart = true;

		Transform finishTransform = finishPortal.gameObject.transform;

		GameObject prefab = ResourceManager.GetResource<GameObject>("p-game-occluder");
		_occluder = Object.Instantiate(prefab) as GameObject;
		_occluder.transform.parent = finishTransform.parent;
		_occluder.transform.localPosition = finishTransform.localPosition;

		// The occluder takes the background's mesh, so BackgroundRenderer must be set before Start
		// runs.
		_occluder.GetComponent<MeshFilter>().sharedMesh = BackgroundRenderer.gameObject.GetComponent<MeshFilter>().sharedMesh;

		EndEventOccluder endEvent = _occluder.GetComponent<EndEventOccluder>();
		// These += subscriptions are undone when DeInit sets both delegates to null before
		// destroying the occluder.
		endEvent.OnStart += OnStartAnimation;
		endEvent.OnEnd += OnEndAnimation;

		Animation animation = _occluder.GetComponent<Animation>();
		animation.Play(animation.clip.name);

		prefab = ResourceManager.GetResource<GameObject>("p-portal-particles");
		_particles = Object.Instantiate(prefab) as GameObject;
		_particles.renderer.sortingLayerName = "Particles";
		_particles.transform.parent = finishTransform.parent;
		_particles.transform.localPosition = finishTransform.localPosition;
	}

	private static void OnStartAnimation()
	{
		RRadialBlurEffect.BackgroundRenderer = BackgroundRenderer;
		RRadialBlurEffect.Occluder = _occluder.GetComponent<PseudoSpriteRenderer>();
		RRadialBlurEffect.EffectEnabled = true;

		AudioControllerDalrivio.Instance.PlaySfx(AudioControllerDalrivio.color_left, true, false);
	}

	private static void OnEndAnimation()
	{
	}

	/// <summary>
	/// DeInit leaves _isStart set, so only Reset lets Start spawn the objects again.
	/// </summary>
	public static void DeInit()
	{
		RRadialBlurEffect.EffectEnabled = false;

		if (_particles != null)
		{
			Object.Destroy(_particles);
			_particles = null;
		}

		if (_occluder != null)
		{
			EndEventOccluder endEvent = _occluder.GetComponent<EndEventOccluder>();
			endEvent.OnStart = null;
			endEvent.OnEnd = null;

			// _occluder is not set to null, so the field still holds the destroyed object.
			Object.Destroy(_occluder);
		}
	}
}
