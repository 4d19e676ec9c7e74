/*
 * Each map cell casts a fixed ray upward and each frame classifies what lies within 2 units above
 * it. It sets empty, objAbove and type (0 nothing, 3 Blue layer, 2 Red layer, 1 anything else),
 * which ChessTotalControl reads. It also detects a left click on the cell through the Water layer.
 * When its Outline is enabled and not red, a click sets canMove.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapRaycastHit : MonoBehaviour
{
    public bool empty = true;
    public bool canMove = false;

    public int type = 0;

    public Transform totalControl;
    public Ray ray;

    public Transform objAbove;

    private Color red;
    private Color blue;

    // Start is called before the first frame update
    void Start()
    {
        ColorUtility.TryParseHtmlString("#FF0000", out red);
        ColorUtility.TryParseHtmlString("#00BFFF", out blue);

        totalControl = transform.parent;

        // The ray is built once from the Start position and up axis, so it does not follow the
        // cell if the cell moves later.
        ray = new Ray(transform.position, transform.up); 
    }

    // Update is called once per frame
    void Update()
    {
        OnMouseBtnDown();

        ObjDetection();  
    }

    private void ObjDetection()    //Map 类
    {
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 2.0f))
        {
            empty = false;
            objAbove = hit.transform;

            // Blue is tested before Red, so when objects of both layers are within range the cell
            // reports 3.
            if (Physics.Raycast(ray, out hit, 2.0f, 1 << LayerMask.NameToLayer("Blue"))) 
            {
                type = 3;
            }
            else if (Physics.Raycast(ray, out hit, 2.0f, 1 << LayerMask.NameToLayer("Red"))) 
            {
                type = 2;
            }
            else
            {
                type = 1;
            }
        }
        else
        {
            type = 0;
            empty = true;
            objAbove = null;
        }
    }

    private void OnMouseBtnDown()
    {
        if(transform.GetComponent<Outline>().OutlineColor == red)    //棋子移动回到初始位置时，含有该行代码，以免点击终点位置，重复进行逻辑运算
            return;

        RaycastHit hitT;
        Ray rayT = Camera.main.ScreenPointToRay(Input.mousePosition);

        // A click counts only when the mouse ray's first Water-layer hit is this cell, in the
        // frame the left button goes down. canMove is never cleared in this class.
        if (Physics.Raycast(rayT, out hitT, Mathf.Infinity, 1 << LayerMask.NameToLayer("Water"))
         && hitT.collider.transform == transform && Input.GetKeyDown(KeyCode.Mouse0))      //强制从下方点击靠前端小方块，可触发点击方法
        {
            if(transform.GetComponent<Outline>().enabled)
                canMove = true;
        }
    }
}
