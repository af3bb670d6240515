/*
 * Pools copies of one prefab, using each copy's active flag to mark it in use. nextFree and
 * AwakeNext activate the first inactive copy, or create and keep a new one when none is free.
 * freeObject and allFree deactivate copies and report the free and total counts through
 * onObjectRecyclerChanged. The pool is filled either by the main constructor or by running
 * ObjectRecyclerThreading as a coroutine after the parameterless constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ObjectRecycler
{
	public delegate void ObjectRecyclerChangedEventHandler(int available, int total);

	private List<GameObject> listObject;

	private GameObject objectToRecycle;

	private Transform tParent;

	public event ObjectRecycler.ObjectRecyclerChangedEventHandler onObjectRecyclerChanged;

	public GameObject gameObject
	{
		get
		{
			return this.objectToRecycle;
		}
		set
		{
		}
	}

	public ObjectRecycler() { }
	public ObjectRecycler(GameObject go, int totalObjectAtStart, Transform parent = null)
	{
		this.listObject = new List<GameObject>(totalObjectAtStart);
		this.objectToRecycle = go;
		this.tParent = parent;
		for (int i = 0; i < totalObjectAtStart; i++)
		{
			GameObject newObject = MonoBehaviour.Instantiate<GameObject>(go);
			newObject.transform.parent = this.tParent;
			newObject.SetActive(false);
			this.listObject.Add(newObject);
		}
	}
	/// <summary>
	/// Same setup as the constructor, but it yields after each copy so the Instantiate cost is
	/// spread over frames; the list exists from the first step.
	/// </summary>
	public IEnumerator ObjectRecyclerThreading(GameObject go, int totalObjectAtStart, Transform parent = null)
	{
		this.listObject = new List<GameObject>(totalObjectAtStart);
		this.objectToRecycle = go;
		this.tParent = parent;
		for (int i = 0; i < totalObjectAtStart; i++)
		{
			GameObject newObject = MonoBehaviour.Instantiate<GameObject>(go);
			newObject.transform.parent = this.tParent;
			newObject.SetActive(false);
			this.listObject.Add(newObject);
			yield return null;
		}
	}
	private void fireRecycledEvent()
	{
		if (this.onObjectRecyclerChanged != null)
		{
			IEnumerable<GameObject> freeObjects = this.listObject.Where((GameObject item) => !item.activeSelf);
			this.onObjectRecyclerChanged(freeObjects.Count<GameObject>(), this.listObject.Count);
		}
	}
	/// <summary>
	/// Returns the first inactive copy in list order. For example, with 3 copies all active, a
	/// fourth is created under the same parent and added. No event fires when a copy is taken.
	/// </summary>
	public GameObject nextFree
	{
		get
		{
			GameObject freeObject = this.listObject.Where((GameObject item) => !item.activeSelf).FirstOrDefault<GameObject>();
			if (freeObject == null)
			{
				freeObject = MonoBehaviour.Instantiate<GameObject>(this.objectToRecycle);
				freeObject.transform.parent = this.tParent;
				this.listObject.Add(freeObject);
			}
			freeObject.SetActive(true);
			return freeObject;
		}
	}
	public void AwakeNext()
	{
		GameObject freeObject = this.listObject.Where((GameObject item) => !item.activeSelf).FirstOrDefault<GameObject>();
		if (freeObject == null)
		{
			freeObject = UnityEngine.Object.Instantiate<GameObject>(this.objectToRecycle);
			freeObject.transform.parent = this.tParent;
			this.listObject.Add(freeObject);
		}
		freeObject.SetActive(true);
	}
	public void freeObject(GameObject objectToFree)
	{
		objectToFree.SetActive(false);
		this.fireRecycledEvent();
	}
	public int GetAliveCount()
	{
		int aliveCount = 0;
		for (int i = 0; i < this.listObject.Count; i++)
		{
			if (this.listObject[i].activeSelf)
			{
				aliveCount++;
			}
		}
		return aliveCount;
	}
	public List<GameObject> GetAllObject()
	{
		return this.listObject;
	}
	/// <summary>
	/// The event fires once per object, each time with the counts at that step.
	/// </summary>
	public void allFree()
	{
		for (int i = 0; i < this.listObject.Count; i++)
		{
			this.listObject[i].SetActive(false);
			this.fireRecycledEvent();
		}
	}
	/// <summary>
	/// Destroys every copy and clears the template, so the recycler has nothing left to copy until
	/// it is set up again.
	/// </summary>
	public void allDeleteObject()
	{
		for (int i = 0; i < this.listObject.Count; i++)
		{
			UnityEngine.Object.Destroy(this.listObject[i]);
			this.listObject[i] = null;
		}
		this.listObject.Clear();
		this.listObject.TrimExcess();
		this.objectToRecycle = null;
	}
}
