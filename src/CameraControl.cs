using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public bool auto = false;       //菜单界面自动旋转
    public bool isPause = false;    //暂停或结算时不可拖动
    private float autoSpeed = 6f;  //自动旋转速度（度每秒）

    // Update is called once per frame
    void Update()
    {
        if(auto)
        {
            transform.Rotate(Vector3.up * autoSpeed * Time.deltaTime);
        }
        else if(!isPause && Input.GetKey(KeyCode.Mouse0))
        {
            //鼠标旋转，与模型旋转相同
            transform.Rotate(Vector3.down * Input.GetAxis("Mouse X") * 10);
        }
    }
}
