/*
 * Decides when a level ends and shows its result. Every frame Update picks a level check from the
 * digit in the object's name. Each check reads the grid and counters on ChessTotalControl plus
 * piece and enemy objects, sets star1 to star3 and merges them into LevelRecord.record. It then
 * sets over, sets both isPause flags and starts ShowStars, which reveals stars and a banner and
 * sets the clip that Update plays. Back and Reset close the panel and release the pause; Reset
 * also zeroes stars and counters for a replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Transform chessTotalControl;
    public Transform center;
    public Sprite success;
    public Sprite failed;

    public Sprite starBright;
    public Sprite starDim;

    /// <summary>
    /// Children 0 to 2 are the three star images and child 3 is the result banner, as ShowStars
    /// uses them.
    /// </summary>
    public Transform gameOver;

    public Button next;
    public Button reset;
    public Button back;

    /// <summary>
    /// Hint panel: whether child 0 is showing is the hint state, and Target never toggles the last
    /// child.
    /// </summary>
    public Transform target;
    public Sprite targetOn;
    public Sprite targetOff;

    public Transform levelRecord;

    public Transform stones;
    /// <summary>
    /// When chessJ is inactive, the First, Second, Third and Forth checks end the level with star1
    /// at 0. In GameOverSecond, chessS becoming inactive is the win condition.
    /// </summary>
    public Transform chessJ;
    public Transform chessS;

    /// <summary>
    /// Set once a result is reached, so Update stops re-running the level check and starting
    /// ShowStars again; Back and Reset clear it.
    /// </summary>
    public bool over = false;

    public AudioClip successSound;
    public AudioClip failedSound;

    /// <summary>
    /// Star flags of the current run, 1 when earned. They persist across frames and are cleared
    /// only by Reset.
    /// </summary>
    public int star1 = 0;
    public int star2 = 0;
    public int star3 = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Unity names instantiated copies with "(Clone)"; such copies do nothing in Update.
        if(transform.name.Contains("Clone"))
            return;

        if(transform.gameObject.activeInHierarchy)
        {
            target.gameObject.SetActive(true);
        }

        if(!over)
        {
            // The check is chosen by the first digit, tested from 1 up to 9, that appears anywhere
            // in the name. The record row comes from the name's first token, so a name starting
            // "5" reaches GameOverSecond(2, 8) only if it contains no 1 to 4.
            if(transform.name.Contains("1"))
            {
                // Level 1 needs a path from cell (2,5) to (9,5). Star 2 needs fewer than 5 moves
                // and star 3 at most 2 hits.
                GameOverFirst(2, 5, 9, 5, 5, 2);
            }
            else if (transform.name.Contains("2"))
            {
                GameOverFirst(2, 7, 9, 0, 5, 4);
            }
            else if(transform.name.Contains("3"))
            {
                GameOverFirst(3, 4, 5, 4, 8, 3);
            }
            else if(transform.name.Contains("4"))
            {
                // Level 4: star 2 needs no enemy moves at all, and star 3 needs at most 5 player
                // moves.
                GameOverSecond(0, 5);
            }
            else if(transform.name.Contains("5"))
            {
                GameOverSecond(2, 8);
            }
            else if(transform.name.Contains("6"))
            {
                GameOverThird();
            }
            else if(transform.name.Contains("7"))
            {
                // Level 7: the Blue piece must stand on cell (9,4). Star 2 allows at most 13 moves
                // and star 3 at most 2 hits.
                GameOverForth(9, 4, 13, 2);
            }
            else if(transform.name.Contains("8"))
            {
                GameOverForth(7, 6, 20, 3);
            }
            else if(transform.name.Contains("9"))
            {
                GameOverForth(7, 3, 14, 4);
            }
        }

        // Plays the result sound once. ShowStars sets the clip in the same step that shows banner
        // child 3, and the enabled check keeps Play from repeating on later frames; Back and Reset
        // disable the source again.
        if(gameOver.GetChild(3).gameObject.activeInHierarchy && !transform.GetComponent<AudioSource>().enabled)
        {
            transform.GetComponent<AudioSource>().enabled = true;
            transform.GetComponent<AudioSource>().Play();
        }
    }


    public void Target()                 //显示提示
    {
        bool show;

        // Child 0's current visibility decides the new state and target's own sprite. Children 0
        // to childCount-2 then follow that state, and the last child stays as it is.
        if(target.GetChild(0).gameObject.activeInHierarchy)
        {
            target.GetComponent<Image>().sprite = targetOff;
            show = false;
        }
        else
        {
            target.GetComponent<Image>().sprite = targetOn;
            show = true;
        }
        
        for(int i = 0; i < target.childCount - 1; i++)
        {
            target.GetChild(i).gameObject.SetActive(show);
        }
    }

    public void HideTarget()
    {
        // Calls Target only while the hint shows, because calling it otherwise would turn the hint
        // on.
        if(target.GetChild(0).gameObject.activeInHierarchy)
        {
            Target();
        }
    }

    public void Back()
    {
        // Closes the result panel without touching stars or counters. It restores enemy volume to
        // 1, turns the sound off, hides the panel, its children and the hint, then clears over and
        // both isPause flags.
        Silent(1);
        
        transform.GetComponent<AudioSource>().enabled = false;
        gameOver.gameObject.SetActive(false);

        HideTarget();

        for(int i = 0; i < gameOver.childCount; i++)
        {
            gameOver.GetChild(i).gameObject.SetActive(false);
        }

        over = false;
        chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = false;
    }

    public void Reset()
    {
        // Like Back, but it also zeroes the stars, the player's move and hit counts and the
        // Enemies child's move count. The moveCount == 0 guard in each check then holds off any
        // result until the player moves again.
        Silent(1);

        star1 = star2 = star3 = 0;
        
        chessTotalControl.GetComponent<ChessTotalControl>().moveCount = 0;
        chessTotalControl.GetComponent<ChessTotalControl>().hitCount = 0;
        transform.Find("Enemies").GetComponent<EnemiesControl>().moveCount = 0;

        transform.GetComponent<AudioSource>().clip = null;
        transform.GetComponent<AudioSource>().enabled = false;

        for(int i = 0; i < gameOver.childCount; i++)
        {
            gameOver.GetChild(i).gameObject.SetActive(false);
        }

        gameOver.gameObject.SetActive(false);

        over = false;
        chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = false;
    }


    /// <summary>
    /// Wins when cells (7,5) and (8,5) are not 1, (9,5) is empty and fewer than 6 moves were made;
    /// star 2 needs fewer than 5 moves and star 3 at most 2 hits. The level also ends once moves
    /// exceed 6 or (9,5) holds a 1, as a loss unless star1 was already earned.
    /// </summary>
    public void GameOverOne()
    {
        // Nothing is judged before the first player move, so an untouched board is never scored.
        if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount == 0) return;

        int[,] arr = chessTotalControl.GetComponent<ChessTotalControl>().array;

        if(arr[7, 5] != 1 && arr[8, 5] != 1 && chessTotalControl.GetComponent<ChessTotalControl>().moveCount < 6 && arr[9, 5] == 0) 
        {
            star1 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount < 5)
                star2 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().hitCount <= 2)
                star3 = 1;
        }

        if(star1 == 1 || chessTotalControl.GetComponent<ChessTotalControl>().moveCount > 6 || arr[9, 5] == 1)
        {
            // The record row is the name's first whitespace-separated token minus one, so "3
            // Level" gives row 2. A non-numeric token makes Convert.ToInt32 throw.
            int levelToInt = Convert.ToInt32(Regex.Split(transform.name, "\\s+", RegexOptions.IgnoreCase)[0]) - 1;

            int[,] levelRecordArr = levelRecord.GetComponent<LevelRecord>().record;

            // This merge never lowers a record. Column 0 is written only while it is 0, and
            // columns 1 and 2 only once column 0 is 1 and they are still 0. For example, stored 1
            // 0 1 merged with a run of 1 1 0 gives 1 1 1.
            if(levelRecordArr[levelToInt, 0] == 0)
            {
                levelRecordArr[levelToInt, 0] = star1;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 1] == 0)
            {
                levelRecordArr[levelToInt, 1] = star2;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 2] == 0)
            {
                levelRecordArr[levelToInt, 2] = star3;
            }

            // With over set, Update stops calling this check; both isPause flags stay set until
            // Back or Reset.
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
        }
    }

    /// <summary>
    /// Shared test for levels 1 to 3; losing chessJ ends the level at once with star1 at 0, which
    /// ShowStars draws as a failure. A win needs stones' available flag, a path from (x1,z1) to
    /// (x2,z2) found by SearchPath_BFS and an empty target cell. Star 2 needs fewer than s2 moves
    /// and star 3 at most s3 hits. A 1 in the target cell also ends the level, as a loss unless
    /// star1 was earned.
    /// </summary>
    public void GameOverFirst(int x1, int z1, int x2, int z2, int s2, int s3)
    {
        if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount == 0) return;

        int[,] arr = chessTotalControl.GetComponent<ChessTotalControl>().array;
        
        if(!chessJ.gameObject.activeInHierarchy)
        {
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
            return;
        }

        if(stones.GetComponent<StonesProbe>().available && SearchPath_BFS(x1, z1, x2, z2) && arr[x2, z2] == 0)
        {
            star1 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount < s2)
                star2 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().hitCount <= s3)
                star3 = 1;
        }

        if(star1 == 1 || arr[x2, z2] == 1)
        {
            int levelToInt = Convert.ToInt32(Regex.Split(transform.name, "\\s+", RegexOptions.IgnoreCase)[0]) - 1;

            int[,] levelRecordArr = levelRecord.GetComponent<LevelRecord>().record;

            if(levelRecordArr[levelToInt, 0] == 0)
            {
                levelRecordArr[levelToInt, 0] = star1;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 1] == 0)
            {
                levelRecordArr[levelToInt, 1] = star2;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 2] == 0)
            {
                levelRecordArr[levelToInt, 2] = star3;
            }
            
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
        }
    }
    
    /// <summary>
    /// Test for levels 4 and 5; the level is lost when chessJ is gone and won when stones report
    /// available and chessS is inactive. Star 2 compares the Enemies move count with enemyCount and
    /// star 3 the player's moves with playerCount, both inclusive. Otherwise the level stays open.
    /// </summary>
    public void GameOverSecond(int enemyCount, int playerCount)
    {
        if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount == 0) return;

        if(chessJ != null && !chessJ.gameObject.activeInHierarchy)
        {
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
            return;
        }

        if(stones.GetComponent<StonesProbe>().available && !chessS.gameObject.activeInHierarchy)
        {
            star1 = 1;
            
            if(star1 == 1)
            {
                if(transform.Find("Enemies").GetComponent<EnemiesControl>().moveCount <= enemyCount)
                    star2 = 1;

                if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount <= playerCount)
                    star3 = 1;
            }
        }

        if(star1 == 1)
        {
            int levelToInt = Convert.ToInt32(Regex.Split(transform.name, "\\s+", RegexOptions.IgnoreCase)[0]) - 1;

            int[,] levelRecordArr = levelRecord.GetComponent<LevelRecord>().record;

            if(levelRecordArr[levelToInt, 0] == 0)
            {
                levelRecordArr[levelToInt, 0] = star1;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 1] == 0)
            {
                levelRecordArr[levelToInt, 1] = star2;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 2] == 0)
            {
                levelRecordArr[levelToInt, 2] = star3;
            }
            
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
        }
    }

    /// <summary>
    /// Test for level 6: it wins once every child of Enemies is inactive, and star 3 needs at most
    /// 17 player moves.
    /// </summary>
    public void GameOverThird()
    {
        if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount == 0) return;

        if(chessJ != null && !chessJ.gameObject.activeInHierarchy)
        {
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
            return;
        }

        bool enemiesTaken = true;

        for(int i = 0; i < transform.Find("Enemies").childCount; i++)
        {
            if(transform.Find("Enemies").GetChild(i).gameObject.activeInHierarchy)
            {
                enemiesTaken = false;
                break;
            }
        }

        // chessLeft is 10 minus the number of inactive children of Chess, so star 2 allows at most
        // one of them to be gone. For example, two inactive pieces give 8 and no star 2.
        int chessLeft = 10;

        for(int i = 0; i < transform.Find("Chess").childCount; i++)
        {
            if(!transform.Find("Chess").GetChild(i).gameObject.activeInHierarchy)
                chessLeft--;
        }

        if(enemiesTaken)
        {
            star1 = 1;

            if(chessLeft >= 9)          //存在一个棋子不属于玩家
                star2 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount <= 17)
                star3 = 1;
        }

        if(star1 == 1)
        {
            int levelToInt = Convert.ToInt32(Regex.Split(transform.name, "\\s+", RegexOptions.IgnoreCase)[0]) - 1;

            int[,] levelRecordArr = levelRecord.GetComponent<LevelRecord>().record;

            if(levelRecordArr[levelToInt, 0] == 0)
            {
                levelRecordArr[levelToInt, 0] = star1;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 1] == 0)
            {
                levelRecordArr[levelToInt, 1] = star2;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 2] == 0)
            {
                levelRecordArr[levelToInt, 2] = star3;
            }
            
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
        }
    }

    /// <summary>
    /// Test for levels 7 to 9: it wins when grid cell (x,z) holds 3, which MapRaycastHit reports
    /// for a Blue-layer object. The moveCount and hitCount parameters are inclusive limits for
    /// stars 2 and 3, compared with the player's counters.
    /// </summary>
    public void GameOverForth(int x, int z, int moveCount, int hitCount)
    {
        if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount == 0) return;

        int[,] arr = chessTotalControl.GetComponent<ChessTotalControl>().array;

        if(chessJ != null && !chessJ.gameObject.activeInHierarchy)
        {
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
            return;
        }

        if(arr[x, z] == 3)
        {
            star1 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().moveCount <= moveCount)
                star2 = 1;

            if(chessTotalControl.GetComponent<ChessTotalControl>().hitCount <= hitCount)
                star3 = 1;
        }

        if(star1 == 1)
        {
            int levelToInt = Convert.ToInt32(Regex.Split(transform.name, "\\s+", RegexOptions.IgnoreCase)[0]) - 1;

            int[,] levelRecordArr = levelRecord.GetComponent<LevelRecord>().record;

            if(levelRecordArr[levelToInt, 0] == 0)
            {
                levelRecordArr[levelToInt, 0] = star1;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 1] == 0)
            {
                levelRecordArr[levelToInt, 1] = star2;
            }
            if(levelRecordArr[levelToInt, 0] == 1 && levelRecordArr[levelToInt, 2] == 0)
            {
                levelRecordArr[levelToInt, 2] = star3;
            }
            
            over = true;
            chessTotalControl.GetComponent<ChessTotalControl>().isPause = center.GetComponent<CameraControl>().isPause = true;

            StartCoroutine(ShowStars());
        }

    }

    /// <summary>
    /// Sets every enemy's AudioSource volume to v: ShowStars passes 0, and Back and Reset pass 1.
    /// </summary>
    private void Silent(int v)
    {
        for(int i = 0; i < transform.Find("Enemies").childCount; i++)
        {
            transform.Find("Enemies").GetChild(i).GetComponent<AudioSource>().volume = v;
        }
    }

    /// <summary>
    /// Opens the panel, mutes the enemies and after one second shows the result. On a win the stars
    /// appear one second apart, bright or dim by flag, followed by the success banner. On a loss
    /// all three stars show dim at once with the failed banner. Either way the clip is set for
    /// Update to play, and the reset and back buttons are shown.
    /// </summary>
    IEnumerator ShowStars()
    {
        gameOver.gameObject.SetActive(true);

        Silent(0);

        yield return new WaitForSeconds(1.0f);

        if(star1 == 1)
        {
            gameOver.GetChild(0).gameObject.SetActive(true);
            gameOver.GetChild(0).GetComponent<Image>().sprite = starBright;
        
        yield return new WaitForSeconds(1.0f);

            gameOver.GetChild(1).gameObject.SetActive(true);

            if(star2 == 1)
                gameOver.GetChild(1).GetComponent<Image>().sprite = starBright;
            else
                gameOver.GetChild(1).GetComponent<Image>().sprite = starDim;

        yield return new WaitForSeconds(1.0f);

            gameOver.GetChild(2).gameObject.SetActive(true);

            if(star3 == 1)
                gameOver.GetChild(2).GetComponent<Image>().sprite = starBright;
            else
                gameOver.GetChild(2).GetComponent<Image>().sprite = starDim;

        yield return new WaitForSeconds(1.0f);

            gameOver.GetChild(3).gameObject.SetActive(true);

            gameOver.GetChild(3).gameObject.GetComponent<Image>().sprite = success;
            transform.GetComponent<AudioSource>().clip = successSound;
        }
        else
        {
            gameOver.GetChild(0).gameObject.SetActive(true);
            gameOver.GetChild(1).gameObject.SetActive(true);
            gameOver.GetChild(2).gameObject.SetActive(true);
            gameOver.GetChild(3).gameObject.SetActive(true);
            
            gameOver.GetChild(0).GetComponent<Image>().sprite = starDim;
            gameOver.GetChild(1).GetComponent<Image>().sprite = starDim;
            gameOver.GetChild(2).GetComponent<Image>().sprite = starDim;

            gameOver.GetChild(3).GetComponent<Image>().sprite = failed;

            transform.GetComponent<AudioSource>().clip = failedSound;
        }

        reset.gameObject.SetActive(true);
        back.gameObject.SetActive(true);

        // Stops every coroutine on this component, this one included.
        StopAllCoroutines();
    }

    /// <summary>
    /// Breadth-first search over a copy of the grid, taking four-way steps within indices 0 to 9.
    /// The copy doubles as the visited set, because every enqueued cell is set to 1. Only cells
    /// already holding 1 block the way, while 0, 2 and 3 are passable; the start cell is marked
    /// even if occupied. A full line of 1s across the grid cuts every path, and the search returns
    /// false once the queues empty.
    /// </summary>
    private bool SearchPath_BFS(int x1, int z1, int x2, int z2)
    {
        int[,] tmp = new int[10,10];

        if(tmp != chessTotalControl.GetComponent<ChessTotalControl>().array)
        {
            for(int i = 0; i < 10; i++)
            {
                for(int j = 0; j < 10; j++)
                {
                    tmp[i, j] = chessTotalControl.GetComponent<ChessTotalControl>().array[i, j];
                }
            }
        }
    
        // X and Z are enqueued and dequeued in pairs, so matching positions in the two queues form
        // one cell.
        Queue<int> X = new Queue<int>();
        Queue<int> Z = new Queue<int>();

        X.Enqueue(x1); 
        Z.Enqueue(z1); 
        tmp[x1, z1] = 1;

        while(X.Count != 0 && Z.Count != 0)
        {
            int x = X.Dequeue();
            int z = Z.Dequeue();

            if(x == x2 && z == z2)
                return true;

            if(x + 1 <= 9 && tmp[x + 1,z] != 1)
            {
                X.Enqueue(x + 1);
                Z.Enqueue(z);

                tmp[x + 1,z] = 1;
            }

            if(x - 1 >= 0 && tmp[x - 1,z] != 1)
            {
                X.Enqueue(x - 1);
                Z.Enqueue(z);

                tmp[x - 1,z] = 1;
            }

            if(z + 1 <= 9 && tmp[x,z + 1] != 1)
            {
                X.Enqueue(x);
                Z.Enqueue(z + 1);

                tmp[x,z + 1] = 1;
            }

            if(z - 1 >= 0 && tmp[x,z - 1] != 1)
            {
                X.Enqueue(x);
                Z.Enqueue(z - 1);

                tmp[x,z - 1] = 1;
            }
        }
            
        return false;
    }
}
