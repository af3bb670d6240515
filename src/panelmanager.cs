using UnityEngine;

/// <summary>
/// Hides the background tile under each board cell that the level data marks as unused.
/// </summary>
public class panelmanager : MonoBehaviour {

	public GameObject [] BGPanel;

	void Awake()
	{
		int size = LevelManager.inst.GetBoardSize();

		BGPanel = new GameObject[size * size];
	}


	// Use this for initialization
	void Start () {
		int[,] levelData = LevelManager.inst.GetLevelObjectList ();
		int size = LevelManager.inst.GetBoardSize();

		if(levelData != null && levelData.Length > 0 )
		{
			// Each row of levelData holds a type and two cell coordinates, so the length divided
			// by ELEMENT.MAX gives the row count.
			for(int i = 0; i < levelData.Length / (int)ELEMENT.MAX; i++)
			{
				if(levelData[i, (int)ELEMENT.TYPE] == 1)
				{
					for(int k = 0; k < size; k++)
					{
						if(levelData[i,1] == k)
						{
							for(int j = 0; j < size; j++)
							{
								if(levelData[i,2] == j)
								{
									// The index runs row by row across the board, so on a board 8
									// wide (k, j) = (2, 3) becomes 26.
									BGPanel[k + j * size].SetActive(false);
								}
							}
						}
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

}
