using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays the "animation" clip once each time the object is enabled and disables the object when it
/// ends.
/// </summary>
public class SpineDisable : MonoBehaviour {

	SkeletonAnimation _Spine;
	// Use this for initialization
	void Start () {

	}

	void OnEnable()
	{
		if(_Spine == null)
		{
			_Spine = GetComponent<SkeletonAnimation>();
		}
		_Spine.state.SetAnimation(0, "animation", false);
		// Complete fires when the clip has played to its end (End only when it is replaced). The
		// handler is removed before it is added, so it runs once however often the object is enabled.
		_Spine.state.Complete -= State_Complete;
		_Spine.state.Complete += State_Complete;
	}
	
	void State_Complete (Spine.TrackEntry trackEntry)
	{
		this.gameObject.SetActive(false);
	}
}
