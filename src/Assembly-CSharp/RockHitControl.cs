/*
 * While isMoving is set, deactivates any object entering the trigger that lies in the same row,
 * column or diagonal as this one.
 */
using UnityEngine;



public class RockHitControl : MonoBehaviour

{

    public bool isMoving;

    void Start()

    {

    }



    void Update()

    {



    }



    private void OnTriggerEnter(Collider other)

    {

        //发生碰撞时销毁对方

        if (isMoving)

        {

            //检查碰撞物是不是在同一条直线上

            float x = other.transform.position.x - transform.position.x;

            float z = other.transform.position.z - transform.position.z;



            // Off both axes, a hit counts only if |x| and |z| differ by at most 0.1, which means a
            // diagonal.
            if (x != 0 && z != 0)

            {

                if (Mathf.Abs(Mathf.Abs(x) - Mathf.Abs(z)) > 0.1)

                {

                    return;

                }

            }



            other.gameObject.SetActive(false);

        }

    }

}
