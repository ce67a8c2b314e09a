/*
 * Restarts every particle system and legacy Animation under this object, either once or looping.
 * Start plays them once. Both modes can also be triggered from the inspector's context menu, so
 * effects can be previewed in either mode.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour 
{
    void Start()
    {
        PlayOnce();
    }

    [ContextMenu("Play Loop")]
	public void PlayLoop()
	{
        // Passing true also collects children that are inactive, so their loop setting is changed
        // while they are hidden.
        ParticleSystem[] childPlaticles = transform.GetComponentsInChildren<ParticleSystem>(true);

        foreach (ParticleSystem item in childPlaticles)
        {
            item.loop = true;
            item.Play();
        }

        Animation[] animations = transform.GetComponentsInChildren<Animation>(true);

        foreach (Animation item in animations)
        {
            // Legacy Animation components are switched to the matching wrap mode before Play, just
            // as particle loop flags are above.
            item.wrapMode = WrapMode.Loop;
            item.Play();
        }
	}

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        ParticleSystem[] childPlaticles = transform.GetComponentsInChildren<ParticleSystem>(true);

        foreach (ParticleSystem item in childPlaticles)
        {
            item.loop = false;
            item.Play();
        }

        Animation[] animations = transform.GetComponentsInChildren<Animation>(true);

        foreach (Animation item in animations)
        {
            item.wrapMode = WrapMode.Once;
            item.Play();
        }
    }
}
