/*
 * Drives a portal's animator. Both Play overloads restart the Start animation and allow one
 * PlayOut, which starts the exit animation and ignores repeat calls until the next Play.
 */
using UnityEngine;

public class PortalSetup : MonoBehaviour
{
	public Animator Animator;
	public SpriteRenderer SpiralSpite;
    
    private bool _isPlayOut;
    void Start()
    {

    }

	void Update()
	{
	
	}

	public void Play(Color32 color, bool isStart)
	{
        _isPlayOut = false;
	    SpiralSpite.color = color;
		Animator.SetBool("isStart", isStart);
		Animator.Play("Start");
	}

    public void Play()
    {
        _isPlayOut = false;
        Animator.Play("Start");
    }

    public void PlayOut()
    {
        if (_isPlayOut)
            return;
        
        _isPlayOut = true;
        Animator.Play("StartOut");
    }
}
