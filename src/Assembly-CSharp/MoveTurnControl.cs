using UnityEngine;



/// <summary>
/// Shows the player indicator while turn is true and the enemy indicator otherwise.
/// </summary>
public class MoveTurnControl : MonoBehaviour

{

    public bool turn;

    public Transform playerTurn;

    public Transform enemyTurn;



    // Start is called before the first frame update

    void Start()

    {

        turn = true;

    }



    // Update is called once per frame

    void Update()

    {

        ShowTurn();

    }





    void ShowTurn()

    {

        // Indicators are touched only when the parent name contains none of "Clone", "1", "2" or
        // "3".
        if (!transform.parent.name.Contains("Clone") && !transform.parent.name.Contains("1") && !transform.parent.name.Contains("2") && !transform.parent.name.Contains("3"))

        {

            playerTurn.gameObject.SetActive(turn);

            enemyTurn.gameObject.SetActive(!turn);

        }

    }

}
