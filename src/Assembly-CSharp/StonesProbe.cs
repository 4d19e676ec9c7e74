using UnityEngine;

public class StonesProbe : MonoBehaviour
{
    //检查石块是否全部复位完成
    public bool available = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < transform.childCount; i++)
        {




            // Each child must sit at a cell centre, with |x % 10| and |z % 10| within 0.1 of 5. So
            // 15 and -25 pass and 12 fails. The first miss stops the scan.
            if (Mathf.Abs(Mathf.Abs(transform.GetChild(i).position.x % 10)-5) > 0.1 || Mathf.Abs(Mathf.Abs(transform.GetChild(i).position.z % 10) - 5) > 0.1)
            {
                available = false;
                return;
            }


        }

        available = true;
    }
}
