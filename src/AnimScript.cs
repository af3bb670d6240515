using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board effects: each one is a short-lived object named after its kind at the cell it plays on. Also
/// keeps the pool of web objects the spider cave throws.
/// </summary>
public class AnimScript : MonoBehaviour
{
	public float effectTime = 0.5f;
	public int webPoolSize = 9;
	readonly List<GameObject> webPool = new List<GameObject>();

	public void doAnim(animType t, int x, int y)
	{
		GameManager gm = JMFUtils.gm;
		GameObject fx = new GameObject(t.ToString());
		fx.transform.parent = transform;
		if (gm != null && x >= 0 && y >= 0 && x < gm.boardWidth && y < gm.boardHeight)
			fx.transform.position = gm.board[x, y].position + Vector3.back * 5;
		else
			fx.transform.localPosition = Vector3.zero;
		StartCoroutine(Remove(fx));
	}

	IEnumerator Remove(GameObject fx)
	{
		yield return new WaitForSeconds(effectTime);
		Destroy(fx);
	}

	// A free web object (inactive), or null when all are in use.
	public GameObject GetWebObject()
	{
		foreach (GameObject web in webPool)
			if (!web.activeSelf) return web;
		if (webPool.Count >= webPoolSize) return null;
		GameObject made = new GameObject("WebObject");
		made.transform.parent = transform;
		made.SetActive(false);
		webPool.Add(made);
		return made;
	}
}
