/*
 * Starts every listed particle system when the object is enabled and stops them when it is
 * disabled.
 */
using UnityEngine;
using Assets.Scripts.GameLogic;

public class ParticleController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] _particles;
    // Use this for initialization
    void Start()
    {

    } 
	// Update is called once per frame
	void Update ()
	{

	}

    void OnEnable()
    {
        foreach (var particle in _particles)
        {
            // The particle's object is activated before Play; on disable it is stopped before
            // being deactivated.
            particle.gameObject.SetActive(true);
            particle.Play();
        }
    }

    void OnDisable()
    {
        foreach (var particle in _particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }
    }
}
