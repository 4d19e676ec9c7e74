/*
 * Drives one piece on a 10 by 10 board whose cells sit at world x and z from -45 to 45 in steps of
 * 10, so a coordinate c maps to array index (c + 45) / 10. Locate picks a MoveMode rule by the
 * object's tag to fill pos with candidate cells named "x z", and HighlightEdge outlines or clears
 * the matching children of Map. Layer 7 pieces are selected by OnMouseDown while
 * MoveTurnControl.turn is true and blink while selected. Move then waits for a map cell to report
 * canMove, and MoveToPosition slides there, pushing or removing the object on that cell. Layer 6
 * pieces probe while turn is false, keep only targets on cells coded 3, pick one at random, slide
 * to it and hand turn back. Shared state lives in ChessTotalControl (grid array, alreadyClicked,
 * isMoving, counters), EnemiesControl and MoveTurnControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Holds both the selection state used by layer 7 pieces and the probe and move state used by layer
/// 6 pieces; gameObject.layer decides on each fixed step which parts run.
/// </summary>
public class ChessControl : MonoBehaviour
{
    /// <summary>
    /// model is shown while the piece is idle and hidden while it is selected; chess carries the
    /// Outline and is the part that blinks.
    /// </summary>
    public Transform model;
    public Transform chess;
    public Transform map;

    public Transform totalControl;
    public Transform enemiesControl;
    public Transform moveTrun;
    /// <summary>
    /// True while the piece is not selected and its model is visible; OnMouseDown flips it, and
    /// FixedUpdate blinks and polls for a target only while it is false.
    /// </summary>
    public bool modelinvisible = true;
    /// <summary>
    /// Decides whether HighlightEdge turns candidate outlines on (true) or off (false), so it is
    /// set before each Locate call.
    /// </summary>
    public bool onClick = false;

    /// <summary>
    /// Type read from the target cell's MapRaycastHit: MoveToPosition treats 1 as pushing the
    /// object on the cell, 2 as removing it and 0 as a plain move.
    /// </summary>
    public int posType = 0;
    /// <summary>
    /// Sign of the travel on each axis, used to detect overshoot; both are reset to 0 on arrival.
    /// </summary>
    public int xDir = 0, zDir = 0;
    public bool move = false;
    public Transform movePos;
    public Transform movePosObj;
    /// <summary>
    /// newPos is the target with the piece's own height kept; distance is the full start-to-target
    /// vector, whose direction sets the slide and whose length also places a pushed object for some
    /// tags.
    /// </summary>
    public Vector3 newPos;
    public Vector3 distance;

    /// <summary>
    /// Set at the end of EnemiesProbe once pos holds the filtered targets; FixedUpdate clears it
    /// whenever EnemiesControl reports hasChosen or is not moving.
    /// </summary>
    public bool hasProbe;
    /// <summary>
    /// When true, FixedUpdate calls EnemyMoveDirection, which clears it so a target is chosen once
    /// per request; enemyCanMove lets EnemyMoveToPosition advance and is set four seconds after a
    /// target is chosen.
    /// </summary>
    public bool enemyMove = false;
    public bool enemyCanMove = false;


    /// <summary>
    /// Candidate cells as "x z" strings of whole world coordinates, for example "-35 5"; the same
    /// strings are the names of Map children and of map cells.
    /// </summary>
    public List<string> pos;
    /// <summary>
    /// Seconds accumulated by Twinkle to time the blink.
    /// </summary>
    private float twinkleTime = 0.0f;

    private Color red, blue;

    public AudioClip click, shift, hitRock, attack; 
    // Start is called before the first frame update
    void Start()
    {
        // The parsed colors outline candidate cells: red for layer 6 pieces, blue for the rest.
        ColorUtility.TryParseHtmlString("#FF0000", out red);
        ColorUtility.TryParseHtmlString("#00BFFF", out blue);
        chess.GetComponent<Outline>().enabled = false;
        // HighlightEdge finds candidate cells as children of this object by name.
        map = GameObject.Find("Map").transform;

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs the per-piece state machine each physics step: selection and sliding for layer 7,
    /// probing for layer 6, and enemy movement while turn is false.
    /// </summary>
    void FixedUpdate()
    {
        if(gameObject.layer == 7 )
        {
            // While selected and not yet moving, the piece blinks and Move polls the map cells;
            // once Move sets move, only the slide runs until arrival clears it.
            if (!modelinvisible && !move )
            {
                Twinkle();
                Move();
            }
            if(move)
            {
                MoveToPosition();
            }
        }



        // Clearing hasProbe lets a fresh probe start on a later step; EnemiesProbe sets it again
        // only after its one second wait.
        if(enemiesControl.GetComponent<EnemiesControl>().hasChosen || !enemiesControl.GetComponent<EnemiesControl>().isMoving)
            hasProbe = false;
        // A probe starts only for layer 6, while turn is false, when no enemy move is pending and
        // EnemiesControl is not moving.
        if (gameObject.layer == 6 && !hasProbe && !enemyMove && !enemiesControl.GetComponent<EnemiesControl>().isMoving && !moveTrun.GetComponent<MoveTurnControl>().turn)
        {
            StartCoroutine(EnemiesProbe());
        }
         

        // With turn false it is the layer 6 side's phase: a target is chosen while enemyMove is
        // set, and EnemyMoveToPosition slides only once enemyCanMove is set.
        if (!moveTrun.GetComponent<MoveTurnControl>().turn)
        {
            if(enemyMove) 
                EnemyMoveDirection();
            if (gameObject.layer == 6)
                EnemyMoveToPosition();
        }

    }

    /// <summary>
    /// Toggles selection of this piece; clicks are ignored while it slides, while turn is false, or
    /// while ChessTotalControl is paused.
    /// </summary>
    void OnMouseDown()
    {
        if (move || !moveTrun.GetComponent<MoveTurnControl>().turn || totalControl.GetComponent<ChessTotalControl>().isPause)
            return;
        // alreadyClicked on ChessTotalControl allows one selected piece at a time: selecting
        // requires it false and sets it, deselecting requires it true and clears it.
        if (modelinvisible && !totalControl.GetComponent<ChessTotalControl>().alreadyClicked)
        {
            chess.GetComponent<Outline>().enabled = true;
            model.gameObject.SetActive(false);
            modelinvisible = false;
            onClick = true;
            // With onClick true, Locate fills pos and outlines the candidate cells.
            Locate();
            totalControl.GetComponent<ChessTotalControl>().alreadyClicked = true;
            transform.GetComponent<AudioSource>().clip = click;
            transform.GetComponent<AudioSource>().Play();
            
        }
        else if(!modelinvisible && totalControl.GetComponent<ChessTotalControl>().alreadyClicked)
        {
            // Locate below builds a new pos from the current position, so the old list is only
            // discarded here; with onClick false it turns the candidate outlines off.
            pos.Clear();
            pos = null;
            // chess may have been hidden mid-blink, so it is made visible again.
            chess.gameObject.SetActive(true);
            chess.GetComponent<Outline>().enabled = false;
            model.gameObject.SetActive(true);
            modelinvisible = true;
            onClick = false;
            Locate();
            totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;
        

        }
    }

    void Twinkle()
    {
        if (gameObject.layer != 7)
            return;
        // Called from FixedUpdate, so Time.deltaTime is the fixed step here; twinkleTime mod 1
        // hides chess for the second half of every second, e.g. hidden at 1.7 s and shown at 2.2
        // s.
        twinkleTime += Time.deltaTime;
        if (twinkleTime % 1 > 0.5f)
        {
            chess.gameObject.SetActive(false);
        }
        else
        {
            chess.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Tags "1" and "7" share the four-neighbor rule; any other tag outside "1" to "6" leaves pos
    /// as it was before HighlightEdge reads it.
    /// </summary>
    void Locate()
    {
        if (transform.tag == "1" || transform.tag == "7")
        {
            MoveModeOne();
        }
        else if (transform.tag == "2")
        {
            MoveModeTwo();
        }
        else if (transform.tag == "3")
        {
            MoveModeThree();
        }
        else if (transform.tag == "4")
        {
            MoveModeFour();
        }
        else if (transform.tag == "5")
        {
            MoveModeFive();
        }
        else if (transform.tag == "6")
        {
            MoveModeSix();
        }

        HighlightEdge();
    }

    /// <summary>
    /// Turning outlines on expects every candidate name to exist under Map; turning them off skips
    /// names with no such child.
    /// </summary>
    void HighlightEdge()
    {
        if (onClick)
        {
            foreach (var p in pos)
            {
                map.Find(p).GetComponent<Outline>().enabled = true;
                if (gameObject.layer == 6) {
                    map.Find(p).GetComponent<Outline>().OutlineColor = red;
                } else {
                    map.Find(p).GetComponent<Outline>().OutlineColor = blue;
                }
            }
        }
        else
        {
            foreach (var p in pos)
            {
                if (map.Find(p)) {
                    map.Find(p).GetComponent<Outline>().enabled = false;
                }

            }
        }
    }

    /// <summary>
    /// One step in each of the four orthogonal directions, then removal of off-board cells and of
    /// cells the piece may not enter: codes 1 and 2 for layer 6, code 3 for layer 7.
    /// </summary>
    void MoveModeOne()
    {
        pos = new List<string>();
        // Each coordinate is rounded to a whole number so the string matches a cell name.
        float x = Convert.ToInt32(transform.position.x - 10f);
        float z = Convert.ToInt32(transform.position.z);
        float x1 = Convert.ToInt32(transform.position.x);
        float z1 = Convert.ToInt32(transform.position.z + 10f);
        float x2 = Convert.ToInt32(transform.position.x + 10f);
        float z2 = Convert.ToInt32(transform.position.z);
        float x3 = Convert.ToInt32(transform.position.x);
        float z3 = Convert.ToInt32(transform.position.z - 10f);


        pos.Add(x.ToString() + " " + z.ToString());
        pos.Add(x1.ToString() + " " + z1.ToString());
        pos.Add(x2.ToString() + " " + z2.ToString());
        pos.Add(x3.ToString() + " " + z3.ToString());

        // After each removal i is set to -1, so the loop restarts from index 0 on the shorter
        // list; a full pass with no removal ends it.
        for (int i = 0; i < pos.Count; ++i)
        {
            string[] splits = Regex.Split(pos[i], @"\s+", RegexOptions.IgnoreCase);
            // Rounding then integer division gives the array index: x = 15 gives (15 + 45) / 10 =
            // 6, while x = -55 gives -1 and is dropped.
            int j = Convert.ToInt32(float.Parse(splits[0]) + 45f) / 10;
            int k = Convert.ToInt32(float.Parse(splits[1]) + 45f) / 10;
            if (j < 0 || j > 9 || k < 0 || k > 9)
            {
                pos.Remove(pos[i]);
                i = -1;
                continue;
            }

            int cell = totalControl.GetComponent<ChessTotalControl>().array[j, k];
            // Empty cells (0) stay for both layers; a layer 7 piece also keeps cells coded 1 and
            // 2, and a layer 6 piece also keeps cells coded 3.
            if (cell == 2 && gameObject.layer == 6 || cell == 3 && gameObject.layer == 7 || cell == 1 && gameObject.layer == 6)
            {

                pos.Remove(pos[i]);
                i = -1;
            }
        }
    }

    /// <summary>
    /// Slides both ways along each axis: empty cells are added and the slide goes on, an enterable
    /// occupied cell (2 or 1 for layer 7, 3 for layer 6) is added and ends it, and a blocked cell
    /// ends it without being added.
    /// </summary>
    void MoveModeTwo()
    {
        int[] tempArr = new int[] { -10, 10 };
        pos = new List<string>();
        float x = transform.position.x;
        float z = transform.position.z;

        foreach (int i in tempArr)
        {
            // Runs while the coordinate is inside the edge, or sits on an edge and steps inward:
            // at x = 45 a step of -10 runs and +10 does not, so the slide never starts off the
            // board. The ±45 comparisons need exact grid positions.
            while (Mathf.Abs(x) < 45f || (x == -45f && i > 0) || (x == 45f && i < 0))
            {
                x += i;
                // The x slide keeps the piece's own z; the index check only guards against
                // stepping past the last cell.
                int xIndex = Convert.ToInt32((x + 45f) / 10f);
                int zIndex = Convert.ToInt32((this.transform.position.z + 45f) / 10f);
                if (!(xIndex < 0 || xIndex > 9 || zIndex < 0 || zIndex > 9))
                {
                    int cell = totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex];
                    if (cell == 2 && gameObject.layer == 6 || cell == 3 && gameObject.layer == 7 || cell == 1 && gameObject.layer == 6)
                    {
                        break;
                    }
                    else if (cell == 2 && gameObject.layer == 7 || cell == 3 && gameObject.layer == 6 || cell == 1)
                    {

                        pos.Add(Convert.ToInt32(x).ToString() + " " + Convert.ToInt32(transform.position.z).ToString());
                        break;
                    }
                    else if (cell == 0)
                    {
                        pos.Add(Convert.ToInt32(x).ToString() + " " + Convert.ToInt32(transform.position.z).ToString());
                    }
                }

            }
            while (Mathf.Abs(z) < 45f || (z == -45f && i > 0) || (z == 45f && i < 0))
            {
                z += i;
                int xIndex = Convert.ToInt32((this.transform.position.x + 45f) / 10f);
                int zIndex = Convert.ToInt32((z + 45f) / 10f);

                if (!(xIndex < 0 || xIndex > 9 || zIndex < 0 || zIndex > 9))
                {
                    int cell = totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex];
                    if (cell == 2 && gameObject.layer == 6 || cell == 3 && gameObject.layer == 7 || cell == 1 && gameObject.layer == 6)
                    {
                        break;
                    }
                    else if (cell == 2 && gameObject.layer == 7 || cell == 3 && gameObject.layer == 6 || cell == 1)
                    {

                        pos.Add(Convert.ToInt32(this.transform.position.x).ToString() + " " + Convert.ToInt32(z).ToString());
                        break;
                    }
                    else if (cell == 0)
                    {
                        pos.Add(Convert.ToInt32(this.transform.position.x).ToString() + " " + Convert.ToInt32(z).ToString());
                    }
                }

            }
            // Both coordinates return to the piece's position so the opposite direction starts
            // from it.
            x =  this.transform.position.x;
            z = this.transform.position.z;
        }
    }

    /// <summary>
    /// For each direction on each axis: an empty adjacent cell is added alone; an occupied one acts
    /// as a screen, and the slide goes on past it, adding empty cells and stopping at the first
    /// occupied cell, which is added only when enterable (2 for layer 7, 3 for layer 6, or 1).
    /// </summary>
    void MoveModeThree()
    {
        int[] tempArr = new int[] { -10, 10 };
        pos = new List<string>();

        foreach (int i in tempArr)
        {
            float x = transform.position.x;
            float z = transform.position.z;

            float xn = this.transform.position.x + i;
            float zn = this.transform.position.z + i;
            // xIndex pairs the shifted x with the current z, and znIndex pairs the current x with
            // the shifted z; xnIndex and zIndex come from the piece's own position.
            int xIndex = Convert.ToInt32((xn + 45f) / 10f);
            int zIndex = Convert.ToInt32((z + 45f) / 10f);

            int xnIndex = Convert.ToInt32((x + 45f) / 10f);
            int znIndex = Convert.ToInt32((zn + 45f) / 10f);

            // Only the moving index is range-checked; the other comes from the piece's own
            // position.
            if (xIndex <= 9 && xIndex >= 0)
            {
                int cell = totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex];
                if (cell == 0)
                {
                    pos.Add(Convert.ToInt32(xn).ToString() + " " + Convert.ToInt32(z).ToString());
                }
                else if (cell != 0)
                {
                    // No jump is tried when the screen sits on the edge, since |xn| is then 45.
                    // From (5, 5) with step +10 and (15, 5) occupied, xn goes 25, 35, 45, adding
                    // empty cells until an occupied one.
                    while (Mathf.Abs(xn) < 45f)
                    {
                        xn += i;
                        xIndex = Convert.ToInt32((xn + 45f) / 10f);
                        if (xIndex > 9 || xIndex < 0)
                            break;
                        cell = totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex];
                        if (cell == 0)
                        {
                            pos.Add(Convert.ToInt32(xn).ToString() + " " + Convert.ToInt32(z).ToString());
                        }
                        else if ((cell == 2 && gameObject.layer == 7) || (cell == 3 && gameObject.layer == 6) || cell == 1)
                        {
                            pos.Add(Convert.ToInt32(xn).ToString() + " " + Convert.ToInt32(z).ToString());
                            break;
                        }
                        else
                            break;

                    }
                }
            }

            // Same rule along z, using xnIndex, the piece's own column.
            if (znIndex <= 9 && znIndex >=0)
            {
                int cell = totalControl.GetComponent<ChessTotalControl>().array[xnIndex, znIndex];
                if (cell == 0)
                {
                    pos.Add(Convert.ToInt32(x).ToString() + " " + Convert.ToInt32(zn).ToString());
                }
                else if (cell != 0)
                {
                    while (Mathf.Abs(zn) < 45f)
                    {
                        zn += i;
                        znIndex = Convert.ToInt32((zn + 45f) / 10f);
                        if( znIndex > 9 || znIndex < 0 )
                            break;
                        cell = totalControl.GetComponent<ChessTotalControl>().array[xnIndex, znIndex];
                        if (cell == 0)
                        {
                            pos.Add(Convert.ToInt32(x).ToString() + " " + Convert.ToInt32(zn).ToString());
                        }
                        else if ((cell == 2 && gameObject.layer == 7) || (cell == 3 && gameObject.layer == 6) || cell == 1)
                        {
                            pos.Add(Convert.ToInt32(x).ToString() + " " + Convert.ToInt32(zn).ToString());
                            break;
                        }
                        else
                            break;

                    }
                }
            }
        }
    }

    /// <summary>
    /// L moves gated by the orthogonal neighbor: when the cell one step along an axis is empty, the
    /// two cells two steps along it and one step to either side become candidates. From (5, 5) with
    /// step -10 and (-5, 5) empty, "-15 -5" and "-15 15" are added.
    /// </summary>
    void MoveModeFour()
    {
        int[] tempArr = new int[] { -10, 10 };
        pos = new List<string>();

        for (int k = 0; k < 2; ++k)
        {
            int xIndex = Convert.ToInt32((this.transform.position.x + tempArr[k] + 45f) / 10f);
            int zIndex = Convert.ToInt32((this.transform.position.z + 45f) / 10f);
            int xIndex1 = Convert.ToInt32((this.transform.position.x + 45f) / 10f);
            int zIndex1 = Convert.ToInt32((this.transform.position.z + tempArr[k] + 45f) / 10f);

            // Neighbor indices can fall off the board, so they are range-checked before the array
            // is read.
            if (xIndex <= 9 && xIndex >= 0 && zIndex <= 9 && zIndex >= 0 && totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex] == 0)
            {
                pos.Add(Convert.ToInt32(this.transform.position.x + tempArr[k] * 2).ToString() + " " + Convert.ToInt32(this.transform.position.z + tempArr[k]).ToString());
                pos.Add(Convert.ToInt32(this.transform.position.x + tempArr[k] * 2).ToString() + " " + Convert.ToInt32(this.transform.position.z - tempArr[k]).ToString());

            }
            if (xIndex1 <= 9 && xIndex1 >= 0 && zIndex1 <= 9 && zIndex1 >= 0 && totalControl.GetComponent<ChessTotalControl>().array[xIndex1, zIndex1] == 0)
            {
                pos.Add(Convert.ToInt32(this.transform.position.x + tempArr[k]).ToString() + " " + Convert.ToInt32(this.transform.position.z + tempArr[k] * 2).ToString());
                pos.Add(Convert.ToInt32(this.transform.position.x - tempArr[k]).ToString() + " " + Convert.ToInt32(this.transform.position.z + tempArr[k] * 2).ToString());

            }
        }
        // Removes off-board cells and cells coded 2 for layer 6 or 3 for layer 7; unlike
        // MoveModeOne, cells coded 1 stay for layer 6.
        for (int i = 0; i < pos.Count; ++i)
        {
            string[] splits = Regex.Split(pos[i], @"\s+", RegexOptions.IgnoreCase);
            int j = Convert.ToInt32(float.Parse(splits[0]) + 45f) / 10;
            int k = Convert.ToInt32(float.Parse(splits[1]) + 45f) / 10;
            if (j < 0 || j > 9 || k < 0 || k > 9 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 2 && gameObject.layer == 6 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 3 && gameObject.layer == 7)
            {
                pos.Remove(pos[i]);
                i = -1;
            }
        }
    }

    
    /// <summary>
    /// Diagonal jumps of two cells, each allowed only when the diagonal cell in between is empty;
    /// survivors are filtered as in MoveModeFour.
    /// </summary>
    void MoveModeFive()
    {
        int[] tempArr = new int[] { -20, 20 };
        pos = new List<string>();
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                // tempArr[i] / 2 is integer division, so the midpoint is one cell away: from (5,
                // 5) with +20 on both axes the midpoint index is (5 + 10 + 45) / 10 = 6 and the
                // candidate is "25 25".
                int xIndex = Convert.ToInt32(this.transform.position.x + tempArr[i] / 2 + 45f) / 10;
                int zIndex = Convert.ToInt32(this.transform.position.z + tempArr[j] / 2 + 45f) / 10;
                if (xIndex <= 9 && xIndex >= 0 && zIndex <= 9 && zIndex >= 0 && totalControl.GetComponent<ChessTotalControl>().array[xIndex, zIndex] == 0)
                {
                    pos.Add(Convert.ToInt32(this.transform.position.x + tempArr[i]).ToString() + " " + Convert.ToInt32(this.transform.position.z + tempArr[j]).ToString());
                }
            }
        }
        for (int i = 0; i < pos.Count; ++i)
        {
            string[] splits = Regex.Split(pos[i], @"\s+", RegexOptions.IgnoreCase);
            int j = Convert.ToInt32(float.Parse(splits[0]) + 45f) / 10;
            int k = Convert.ToInt32(float.Parse(splits[1]) + 45f) / 10;
            if (j < 0 || j > 9 || k < 0 || k > 9 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 2 && gameObject.layer == 6 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 3 && gameObject.layer == 7)
            {
                pos.Remove(pos[i]);
                i = -1;
            }
        }
    }

    /// <summary>
    /// The four diagonal neighbors, filtered by the same board and code rules as MoveModeFour.
    /// </summary>
    void MoveModeSix()
    {

        pos = new List<string>();

        float x = Convert.ToInt32(transform.position.x - 10f);
        float z = Convert.ToInt32(transform.position.z + 10f);
        float x1 = Convert.ToInt32(transform.position.x + 10f);
        float z1 = Convert.ToInt32(transform.position.z + 10f);
        float x2 = Convert.ToInt32(transform.position.x + 10f);
        float z2 = Convert.ToInt32(transform.position.z - 10f);
        float x3 = Convert.ToInt32(transform.position.x - 10f);
        float z3 = Convert.ToInt32(transform.position.z - 10f);


        pos.Add(x.ToString() + " " + z.ToString());
        pos.Add(x1.ToString() + " " + z1.ToString());
        pos.Add(x2.ToString() + " " + z2.ToString());
        pos.Add(x3.ToString() + " " + z3.ToString());
        // Each removal restarts the scan from index 0, as in MoveModeOne.
        for (int i = 0; i < pos.Count; ++i)
        {
            string[] splits = Regex.Split(pos[i], @"\s+", RegexOptions.IgnoreCase);
            int j = Convert.ToInt32(float.Parse(splits[0]) + 45f) / 10;
            int k = Convert.ToInt32(float.Parse(splits[1]) + 45f) / 10;
            if (j < 0 || j > 9 || k < 0 || k > 9 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 2 && gameObject.layer == 6 || totalControl.GetComponent<ChessTotalControl>().array[j, k] == 3 && gameObject.layer == 7)
            {

                pos.Remove(pos[i]);
                i = -1;
            }
        }
    }




    /// <summary>
    /// Runs every fixed step while a layer 7 piece is selected. The inner scan does not read p, so
    /// a non-empty pos lets it run. The target is the first map cell whose MapRaycastHit reports
    /// canMove.
    /// </summary>
    void Move()
    {
        
  
            foreach (var p in pos)
            {
                List<Transform> cells = totalControl.GetComponent<ChessTotalControl>().mapCells;
                for (int i = 0; i < totalControl.GetComponent<ChessTotalControl>().mapCells.Count; ++i)
                {

                    if (cells[i].GetComponent<MapRaycastHit>().canMove == true)
                    {
                        chess.gameObject.SetActive(true);
                        chess.GetComponent<Outline>().enabled = false;
                        model.gameObject.SetActive(true);
                        modelinvisible = true;
                        onClick = false;
                        // Deselects before moving: with onClick false, Locate recomputes pos from
                        // the still-unchanged position and turns those outlines off.
                        Locate();
                        move = true;
                        movePos = cells[i];
                        movePosObj = cells[i].GetComponent<MapRaycastHit>().objAbove;
                        posType = movePos.GetComponent<MapRaycastHit>().type;
                        transform.GetComponent<AudioSource>().clip = shift;
                        transform.GetComponent<AudioSource>().Play();
                        // The collider stays off during the slide and is turned back on at
                        // arrival.
                        transform.GetComponent<BoxCollider>().enabled = false;
                        newPos = new Vector3(movePos.position.x, transform.position.y, movePos.position.z);//target position
                        // A zero difference gives -1 here; MoveToPosition's overshoot test
                        // compares positions against these signs.
                        if (newPos.x - transform.position.x > 0)
                            xDir = 1;
                        else
                            xDir = -1;
                        if (newPos.z - transform.position.z > 0)
                            zDir = 1;
                        else
                            zDir = -1;
                        // isMoving on ChessTotalControl stays true until MoveToPosition arrives.
                        distance = newPos - transform.position;
                        totalControl.GetComponent<ChessTotalControl>().isMoving = true;
                        return;
                    }
                     
                    

                }
            }
        
        

    }

    /// <summary>
    /// Advances 150 units per second along distance. Within 1 unit of newPos it snaps, restores the
    /// collider and flags, sets turn to false and counts the move. What happens to the object on
    /// the cell depends on posType and tag.
    /// </summary>
    void MoveToPosition()
    {

        if (posType == 1)
        {
            if (transform.tag == "1" || transform.tag == "2" || transform.tag == "3"|| transform.tag == "7")//update circularly
            {

                transform.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);
                // Passing the target on either axis, in the sign held by xDir or zDir, snaps to it
                // so a large step cannot carry the piece beyond.
                if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
                    transform.position = newPos;
                if (Vector3.Distance(transform.position, newPos) < 1f)
                {
                    transform.position = newPos;
                    transform.GetComponent<BoxCollider>().enabled = true;
                    movePos.GetComponent<MapRaycastHit>().canMove = false;
                    // Tags 1 and 7 leave the pushed object one full move further: a move from (5,
                    // 5) to (15, 5) leaves it at (25, 5). Tags 2 and 3 leave it 10 units past the
                    // piece along the move direction.
                    if (transform.tag == "1"|| transform.tag == "7")
                        movePosObj.position = transform.position + distance;
                    else
                        movePosObj.position = transform.position + distance.normalized * 10;
                    // RockHitControl.isMoving is true while the object slides and is cleared here.
                    movePosObj.GetComponent<RockHitControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;
                    xDir = zDir = 0;
                    move = false;
                    // hitCount counts pushes only; moveCount, below, counts every finished move.
                    totalControl.GetComponent<ChessTotalControl>().hitCount += 1;
                    transform.GetComponent<AudioSource>().clip = hitRock;
                    transform.GetComponent<AudioSource>().Play();
                    // Turn passes to the layer 6 side.
                    moveTrun.GetComponent<MoveTurnControl>().turn = false;
                    totalControl.GetComponent<ChessTotalControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().moveCount += 1;
                    pos = new List<string>();
                }
                else if (Vector3.Distance(transform.position, newPos) < 8f)
                {
                    // In the last 8 units before arrival the object is pushed at the same speed;
                    // the arrival branch then sets its final position directly.
                    movePosObj.GetComponent<RockHitControl>().isMoving = true;
                    movePosObj.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);

                }
            }
            else if (transform.tag == "5" || transform.tag == "6")//update triangularly
            {
                transform.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);
                if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
                    transform.position = newPos;
                if (Vector3.Distance(transform.position, newPos) < 1f)
                {
                    transform.position = newPos;
                    transform.GetComponent<BoxCollider>().enabled = true;
                    movePos.GetComponent<MapRaycastHit>().canMove = false;
                    // Tag 6 leaves the object one full diagonal move further; tag 5, which moves
                    // two cells diagonally, leaves it half that vector away, one diagonal cell.
                    if (transform.tag == "6")
                        movePosObj.position = transform.position + distance;
                    else
                        movePosObj.position = transform.position + distance / 2;
                    movePosObj.GetComponent<RockHitControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;

                    xDir = zDir = 0;
                    move = false;
                    totalControl.GetComponent<ChessTotalControl>().hitCount += 1;
                    transform.GetComponent<AudioSource>().clip = hitRock;
                    transform.GetComponent<AudioSource>().Play();
                    moveTrun.GetComponent<MoveTurnControl>().turn = false;
                    totalControl.GetComponent<ChessTotalControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().moveCount += 1;
                    pos = new List<string>();
                }
                else if (Vector3.Distance(transform.position, newPos) < 12f)
                {
                    // For tags 5 and 6 the push begins within 12 units of the target instead of 8.
                    movePosObj.GetComponent<RockHitControl>().isMoving = true;
                    movePosObj.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);

                }
            }
            else if (transform.tag == "4")//update linearly
            {
                transform.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);
                if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
                    transform.position = newPos;
                if (Vector3.Distance(transform.position, newPos) < 1f)
                {
                    transform.position = newPos;
                    transform.GetComponent<BoxCollider>().enabled = true;
                    movePos.GetComponent<MapRaycastHit>().canMove = false;
                    // Tag 4 moves in an L, and the object ends one cell diagonally past the piece
                    // in the move's signs: a move of (+20, -10) puts it at (+10, -10) from the
                    // target.
                    movePosObj.position = new Vector3(transform.position.x + xDir * 10, transform.position.y, transform.position.z + zDir * 10);
                    movePosObj.GetComponent<RockHitControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;
                    xDir = zDir = 0;
                    move = false;
                    totalControl.GetComponent<ChessTotalControl>().hitCount += 1;
                    transform.GetComponent<AudioSource>().clip = hitRock;
                    transform.GetComponent<AudioSource>().Play();
                    moveTrun.GetComponent<MoveTurnControl>().turn = false;
                    totalControl.GetComponent<ChessTotalControl>().isMoving = false;
                    totalControl.GetComponent<ChessTotalControl>().moveCount += 1;
                    pos = new List<string>();
                }
                else if (Vector3.Distance(transform.position, newPos) < 12f)
                {
                    movePosObj.GetComponent<RockHitControl>().isMoving = true;
                    // The object travels along the diagonal (xDir, zDir), not along the L move
                    // itself.
                    movePosObj.Translate(new Vector3(xDir, 0, zDir).normalized * Time.deltaTime * 150f, Space.World);
                }
            }
        }
        else if(posType == 2)
        {
            // Type 2 deactivates the object on the target cell on arrival instead of pushing it;
            // hitCount is left unchanged.
            transform.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);
            if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
                transform.position = newPos;
            if (Vector3.Distance(transform.position, newPos) < 1f)
            {
                movePos.GetComponent<MapRaycastHit>().objAbove.gameObject.SetActive(false);
                transform.GetComponent<AudioSource>().clip = attack;
                transform.GetComponent<AudioSource>().Play();
                transform.position = newPos;



                transform.GetComponent<BoxCollider>().enabled = true;
                movePos.GetComponent<MapRaycastHit>().canMove = false;

                totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;
                xDir = zDir = 0;
                move = false;
                moveTrun.GetComponent<MoveTurnControl>().turn = false;
                totalControl.GetComponent<ChessTotalControl>().isMoving = false;
                totalControl.GetComponent<ChessTotalControl>().moveCount += 1;

                pos = new List<string>();
            }
        }
        else if (posType == 0)
        {
            // Type 0 is a plain move onto the cell, with no object handled.
            transform.Translate(distance.normalized * Time.deltaTime * 150f, Space.World);
            if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
                transform.position = newPos;
            if (Vector3.Distance(transform.position, newPos) < 1f)
            {
                transform.position = newPos;
                transform.GetComponent<BoxCollider>().enabled = true;
                movePos.GetComponent<MapRaycastHit>().canMove = false;
                totalControl.GetComponent<ChessTotalControl>().alreadyClicked = false;
                xDir = zDir = 0;
                move = false;
                moveTrun.GetComponent<MoveTurnControl>().turn = false;
                totalControl.GetComponent<ChessTotalControl>().isMoving = false;
                totalControl.GetComponent<ChessTotalControl>().moveCount += 1;
                pos = new List<string>();
            }
        }
    }

    /// <summary>
    /// After one second, rebuilds pos with the tag's move rule, keeps only candidates on cells
    /// coded 3, then sets hasProbe.
    /// </summary>
    IEnumerator EnemiesProbe()
    {
        yield return new WaitForSeconds(1f);
        pos = new List<string>();
        pos = null;
        if (transform.tag == "1" || transform.tag == "7")
        {
            MoveModeOne();
        }
        else if (transform.tag == "2")
        {
            MoveModeTwo();
        }
        else if (transform.tag == "3")
        {
            MoveModeThree();
        }
        else if (transform.tag == "4")
        {
            MoveModeFour();
        }
        else if (transform.tag == "5")
        {
            MoveModeFive();
        }
        else if (transform.tag == "6")
        {
            MoveModeSix();
        }

        // Same restart-after-removal scan as the move rules; every candidate here has already
        // passed a board check, so the indices are in range.
        for (int i = 0; i < pos.Count; ++i)
        {
            string[] splits = Regex.Split(pos[i], @"\s+", RegexOptions.IgnoreCase);
            int j = Convert.ToInt32(float.Parse(splits[0]) + 45f) / 10;
            int k = Convert.ToInt32(float.Parse(splits[1]) + 45f) / 10;
            int cell = totalControl.GetComponent<ChessTotalControl>().array[j, k];

            if (cell != 3)
            {
                pos.Remove(pos[i]);
                i = -1;
            }

        }
        hasProbe = true;

    }
    /// <summary>
    /// Picks a random target from pos, starts the two highlight timers and sets the same direction
    /// fields Move sets; enemyMove is cleared so this runs once per request.
    /// </summary>
    void EnemyMoveDirection()
    {
        if (!enemyMove && enemyCanMove)
            return;

        // Random.Range with int bounds excludes the upper bound, so any entry can be picked; pos
        // must hold at least one entry here.
        int i = UnityEngine.Random.Range(0, pos.Count);
        onClick = true;
        // Wait shows the red candidate outlines after 2 seconds; EnemyMoveWait clears them at 4
        // seconds and only then lets the slide start.
        StartCoroutine(Wait());
        // The target is the map cell whose name equals the chosen string; if several matched, the
        // last would be kept.
        foreach (Transform m in totalControl.GetComponent<ChessTotalControl>().mapCells)
        {
            if (m.name == pos[i])
            {
                movePos = m;
            }
        }
        posType = movePos.GetComponent<MapRaycastHit>().type;

        transform.GetComponent<BoxCollider>().enabled = false;
        newPos = new Vector3(movePos.position.x, transform.position.y, movePos.position.z);//target position
        // Unlike Move, an axis with under 0.1 units of travel gets 0, which keeps the overshoot
        // test off for that axis.
        if (newPos.x - transform.position.x > 0)
            xDir = 1;
        else if (Mathf.Abs(newPos.x - transform.position.x) < 0.1)
            xDir = 0;
        else
            xDir = -1;
        if (newPos.z - transform.position.z > 0)
            zDir = 1;
        else if (Mathf.Abs(newPos.z - transform.position.z) < 0.1)
            zDir = 0;
        else
            zDir = -1;
        distance = newPos - transform.position;// move direction

        enemyMove = false;
        StartCoroutine(EnemyMoveWait());


    }

    /// <summary>
    /// Highlights after two seconds, using pos and onClick as they are then.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        HighlightEdge();
    }

    /// <summary>
    /// Four seconds after the target is chosen, clears the outlines and releases
    /// EnemyMoveToPosition.
    /// </summary>
    IEnumerator EnemyMoveWait()
    {
        yield return new WaitForSeconds(4f);
        onClick = false;
        HighlightEdge();
        enemyCanMove = true;
    }

    /// <summary>
    /// Slides at 100 units per second. On arrival it deactivates the object on the target cell,
    /// clears the EnemiesControl flags and returns turn to the layer 7 side.
    /// </summary>
    void EnemyMoveToPosition()
    {

        if (!enemyCanMove)
            return;

        transform.Translate(distance.normalized * Time.deltaTime * 100f, Space.World);
        if ((transform.position.x - newPos.x) * xDir > 0 || (transform.position.z - newPos.z) * zDir > 0)
            transform.position = newPos;
        if (Vector3.Distance(transform.position, newPos) < 1f)
        {
            movePos.GetComponent<MapRaycastHit>().objAbove.gameObject.SetActive(false);
            transform.GetComponent<AudioSource>().clip = attack;
            transform.GetComponent<AudioSource>().Play();
            transform.position = newPos;
            transform.GetComponent<BoxCollider>().enabled = true;
            xDir = zDir = 0;
            enemyCanMove = false;
            enemiesControl.GetComponent<EnemiesControl>().isMoving = false;
            moveTrun.GetComponent<MoveTurnControl>().turn = true;


            transform.parent.GetComponent<EnemiesControl>().hasChosen = false;

            
            
            // pos starts empty again after the move, so nothing from this target carries into the
            // next highlight.
            pos = new List<string>();
        }
    }
}
