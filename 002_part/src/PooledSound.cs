using UnityEngine;

public class PooledSound : MonoBehaviour {
	
	private Transform tf;		// Local cached copy of Transform
	public AudioSource audioSrc;
	
	
	public string audioName;
	
	void Awake () {
		tf = transform;
		audioSrc = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Clip, volume and loop must be set before this call. A non-looping sound despawns itself
	/// after its clip length; a looping one stays until despawned from outside.
	/// </summary>
	public void OnSpawned () {
		if(audioSrc.clip != null)
		{
			audioSrc.Play();

			if(audioSrc.loop == false){
				Invoke("delayedDespawn",audioSrc.clip.length);
			}
		}	 
		 
	}
	
	/// <summary>
	/// Clears the clip so a later spawn without a clip stays silent, and calls off a pending
	/// self-despawn so it cannot cut off the next use.
	/// </summary>
	public void OnDespawned () {
		CancelInvoke("delayedDespawn");
		audioSrc.Stop();
		audioSrc.clip = null;
		
	}
	
	void delayedDespawn ()
    {
		PathologicalGames.PoolManager.Pools["Sounds"].Despawn(tf);
	}
}
