/*
 * Thin helpers around the Animator on a given object: jump to a state, set a bool parameter, or
 * test whether layer 0's current state has a given name.
 */
using UnityEngine;

public class animationManager{

	public animationManager () {	
	}

    public void playAnimationClip(GameObject animatorObj, string name) {
         animatorObj.GetComponent<Animator>().Play(name);
    }

  public void playAnimationClip2(GameObject animatorObj, string name, bool stuas)
  {
    animatorObj.GetComponent<Animator>().SetBool(name, stuas);
  }

	public bool isPlaying(GameObject animatorObj, string name){
		// Only base layer 0 is checked, and during a transition the state being left is reported.
		if(animatorObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(name))
			return true;
		
		return false;
	}
}
