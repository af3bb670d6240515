/*
 * Shows a combo popup each time it is enabled: the label gets ComboNum and grows from zero while
 * the animator rises to y = 0.5 and plays from frame 0, then after about 0.9 seconds the object
 * switches itself off.
 */
using UnityEngine;
using System.Collections;

public class spineComboPlay : MonoBehaviour {
	
	public int ComboNum;
	public GameObject NumberMain;
	public tk2dTextMesh NumberText;
	public tk2dSpriteAnimator ComboAnimator;
	// Use this for initialization
	void Awake () {
	}

	void OnEnable()
	{
		// Resetting the position on each enable makes every rise start from the same place.
		ComboAnimator.transform.localPosition = Vector3.zero;
		StartCoroutine ("AnimPlay");
	}

	IEnumerator AnimPlay()
	{
		ComboNumberChange ();
		LeanTween.cancel (NumberMain);
		NumberMain.transform.localScale = Vector3.zero;
		LeanTween.moveLocalY (ComboAnimator.gameObject, .5f, 0.2f).setUseEstimatedTime(true);
		yield return new WaitForSeconds (0.1f);
		ComboAnimator.PlayFromFrame (0);
		LeanTween.scale (NumberMain, Vector3.one, 0.2f);
		yield return new WaitForSeconds(0.8f);
		ComboAnimator.Stop ();
		this.gameObject.SetActive (false);
	}

	private void ComboNumberChange()
	{
		NumberText.SetText (ComboNum.ToString());
	}
}
