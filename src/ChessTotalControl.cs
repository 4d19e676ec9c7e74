/*
 * Keeps a 10 by 10 grid of what stands on each map cell, rebuilt every frame from the
 * MapRaycastHit of each child of map. It also holds the pause flag and the move and hit counters
 * that other scripts share. GameOver reads the grid, moveCount and hitCount to judge a level. It
 * sets isPause while a result shows and zeroes the counters on reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChessTotalControl : MonoBehaviour
{
    /// <summary>
    /// Indexed [x, z]: 0 means empty, 1 occupied, 2 an object on the Red layer and 3 one on the
    /// Blue layer, as MapRaycastHit reports them.
    /// </summary>
    public int[,] array = new int[10,10];

    public bool isPause = false;  //只有回合结束了，isPause=false
    public bool alreadyClicked = false;

    public bool isMoving = false;                //只检知玩家移动，敌方不检知
    public int moveCount = 0;
    public int hitCount = 0;

    public Transform map;
    public List<Transform> mapCells;

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < 10; i++)
        {
            for(int j = 0; j < 10; j++)
            {
                array[i,j] = 0;
            }
        }

        for(int i = 0; i < map.childCount; i++)
        {
            // mapCells is filled once here, so cells added under map later are never read by
            // MapUpdate.
            mapCells.Add(map.GetChild(i));
        }
    }

    // Update is called once per frame
    void Update()
    {
        MapUpdate();
    }

    public void MapUpdate()
    {
        for(int i = 0; i < mapCells.Count; i++)
        {
            // Maps world coordinates -45 to 45, in steps of 10, onto indices 0 to 9; for example x
            // = 15 gives (15 + 45) / 10 = 6. Convert.ToInt32 rounds to the nearest integer, and a
            // cell outside that range would index past the array.
            int x = Convert.ToInt32((mapCells[i].position.x + 45f) / 10f);
            int z = Convert.ToInt32((mapCells[i].position.z + 45f) / 10f);

            if(!mapCells[i].GetComponent<MapRaycastHit>().empty)
            {
                array[x,z] = 1;

                if(mapCells[i].GetComponent<MapRaycastHit>().type == 2)
                {
                    array[x,z] = 2;
                }
                else if(mapCells[i].GetComponent<MapRaycastHit>().type == 3)
                {
                    array[x,z] = 3;
                }
            }
            else
            {
                array[x,z] = 0;
            }
        }
    }

    private void printArray()
    {
        for(int i = 0; i < 10; i++)
        {
            Debug.Log("第" + i.ToString() + "列");

            for(int j = 0; j < 10; j++)
            {
                Debug.Log(array[i,j]);
            }

            Debug.Log("#######");
        }

        Debug.Log("-------------------------------");
    }
}
