/*
 * Runs the enemy side of a turn. While MoveTurnControl's turn flag is false and no enemy has been
 * picked, it waits until every active child's ChessControl has hasProbe set. It then picks one
 * active child with a non-empty pos list and sets that child's enemyMove flag. If none can move,
 * turn goes back to true. With no children at all, turn is forced to true every frame.
 */
using System;
using UnityEngine;

public class EnemiesControl : MonoBehaviour
{
    public Transform moveTrun;
    public int moveCount = 0;

    public bool hasChosen = false;     //敌人选择移动，非玩家
    public bool isMoving = false;      //只检知玩家移动，敌方不检知

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.childCount == 0)
        {
            moveTrun.GetComponent<MoveTurnControl>().turn = true;
            return;
        }

        if(!moveTrun.GetComponent<MoveTurnControl>().turn && !hasChosen)
        {
            EnemyMove();
        }
    }

    private void EnemyMove()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            // Returns early while any active enemy has not set hasProbe yet; inactive children are
            // skipped.
            if(!transform.GetChild(i).GetComponent<ChessControl>().hasProbe && transform.GetChild(i).gameObject.activeInHierarchy)
            {
                return;
            }
        }

        Transform chosenEnemy = null;

        for(int i = 0; i < transform.childCount; i++)
        {
            // Only active children with entries in pos are candidates. Tags are compared as
            // integers, so tags "3" and "7" pick "7", and a non-numeric tag makes Convert.ToInt32
            // throw.
            if(transform.GetChild(i).GetComponent<ChessControl>().pos.Count != 0 && transform.GetChild(i).gameObject.activeInHierarchy)
            {
                if(chosenEnemy == null)              //当棋子同时移动的距离相同时（比如轩辕大帝，它可以沿直线、沿对角线两个方向走），tag比较大的那个会移动
                    chosenEnemy = transform.GetChild(i);
                else if(Convert.ToInt32(transform.GetChild(i).tag) > Convert.ToInt32(chosenEnemy.tag))
                    chosenEnemy = transform.GetChild(i);
            }
        }

        if(chosenEnemy == null)
        {
            Debug.Log("回合结束");
            moveTrun.GetComponent<MoveTurnControl>().turn = true;
            hasChosen = false;
            return;
        }

        chosenEnemy.GetComponent<ChessControl>().enemyMove = true;
        
        // moveCount counts enemy moves until GameOver.Reset zeroes it; GameOverSecond compares it
        // with its enemy limit. This class clears hasChosen only when no enemy can move.
        moveCount++;
        hasChosen = true;
        isMoving = true;
    }
}
