/*
 * Runs a carousel viewer for a row of numbered models placed around this object. On each fixed
 * step with no turn in progress, it takes the child of the active group whose world yaw is near
 * zero as the current model and lets the mouse spin it. It then shows only the models near that
 * index, plus the label matching the model's name. SwitchRight and SwitchLeft start a turn that
 * eases this object's yaw toward the next 30-degree stop, and FixedUpdate snaps it onto the stop
 * and clears the flags once it is close. Model names must start with a number, then whitespace and
 * a second word.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class ModelControl : MonoBehaviour
{
    /// <summary>
    /// Its children fill modelList at start, and the current model is searched here unless red is
    /// active in the hierarchy.
    /// </summary>
    public Transform blue;
    public Transform red;
    public Transform CCBlue;
    public Transform currentModel;
    public Vector3 currentAngle;
    public List<Transform> modelList;
    public AudioClip changeModel;
    public Transform UIAudio;

    /// <summary>
    /// Set by SwitchRight or SwitchLeft and cleared only by the snap in FixedUpdate; while either
    /// is set, the current model is not re-detected or mouse-rotated.
    /// </summary>
    public bool rightRotating;
    public bool leftRotating;
    /// <summary>
    /// Yaw this object rested at after the last snap; a new snap can only happen once the yaw has
    /// moved more than one degree away from it.
    /// </summary>
    public float currentCenterAngleY;


    // Start is called before the first frame update
    void Start()
    {
        GetAllModel(blue);
        currentCenterAngleY = transform.eulerAngles.y;
    }

    // Update is called once per frame
    void Update()
    {




    }



    private void FixedUpdate()
    {
        if (!rightRotating && !leftRotating)
        {
            GetCurrentModel();
            RotateModel();
        }
        if (currentModel != null)
        {
            ModelDisplay();
        }


        //转动
        if (rightRotating)
        {
            SwitchModelRight();
        }
        if (leftRotating)
        {
            SwitchModelLeft();
        }

        //防止突变继续旋转
        if (Mathf.Abs(transform.eulerAngles.y - currentCenterAngleY) > 1)
        {
            // Lerp only approaches its target, so once the yaw is within 0.01 above or 1 below a
            // multiple of 30 it is rounded onto it: 89.3 leaves a remainder of 29.3, and 89.3/30
            // rounds to 3, so the yaw becomes 90.
            if (Mathf.Abs(transform.eulerAngles.y % 30) < 0.01 || Mathf.Abs(transform.eulerAngles.y % 30) > 29)
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.Abs(Convert.ToInt32(transform.eulerAngles.y / 30)) * 30, transform.eulerAngles.z);
                currentCenterAngleY = transform.eulerAngles.y;
                rightRotating = false;
                leftRotating = false;
            }
        }

        ChineseCharacterDisplay();
    }


    //获得全部模型
    void GetAllModel(Transform total)
    {
        for (int i = 0; i < total.childCount; i++)
        {
            modelList.Add(total.GetChild(i));
        }
    }

    //获得当前模型
    void GetCurrentModel()
    {
        Transform mode = blue;
        if (red.gameObject.activeInHierarchy)
        {
            mode=red;
        }
        for (int i = 0; i < mode.childCount; i++)
        {
            // The model facing the front is the one whose world yaw is within one degree of zero.
            if (Mathf.Abs(mode.GetChild(i).eulerAngles.y) < 1)
            {
                currentModel = mode.GetChild(i);
                currentAngle = currentModel.eulerAngles;
                break;
            }
        }
    }

    void ChineseCharacterDisplay()
    {
        // The second word of the model name selects which CCBlue children are shown.
        string[] sArray = Regex.Split(currentModel.name, "\\s+", RegexOptions.IgnoreCase);
        Transform mode = CCBlue;
        mode.gameObject.SetActive(true);
        for (int i = 0; i < mode.childCount; i++)
        {
            if (mode.GetChild(i).name.Contains(sArray[1]))
            {
                mode.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                mode.GetChild(i).gameObject.SetActive(false);
            }

        }
    }
    //显示将要切换的模型
    void ModelDisplay()
    {
        string[] sArray = Regex.Split(currentModel.name, "\\s+", RegexOptions.IgnoreCase);
        int currentIndex = Convert.ToInt32(sArray[0]);

        int highestIndex;
        int lowestIndex;

        // The window is the index plus or minus two, so index 4 shows 2 to 6; index 1 is widened
        // to 1 to 3, and any index outside 2 to 6, such as 7, shows 5 to 7.
        if (currentIndex > 1 && currentIndex < 7)
        {
            highestIndex = currentIndex + 2;
            lowestIndex = currentIndex - 2;
        }
        else if (currentIndex == 1)
        {
            highestIndex = 3;
            lowestIndex = 1;
        }
        else
        {
            highestIndex = 7;
            lowestIndex = 5;
        }

        foreach (Transform e in modelList)
        {
            sArray = Regex.Split(e.name, "\\s+", RegexOptions.IgnoreCase);
            if (Convert.ToInt32(sArray[0]) >= lowestIndex && Convert.ToInt32(sArray[0]) <= highestIndex)
            {
                e.gameObject.SetActive(true);
            }
            else
            {
                e.gameObject.SetActive(false);
            }
        }
    }

    //向右切换模型
    public void SwitchRight()
    {
        if (currentModel.name.Contains("7"))
        {
            return;
        }
        // Restores the yaw stored when the model was detected, undoing any mouse spin before the
        // carousel turns.
        currentModel.eulerAngles = currentAngle;
        rightRotating = true;

        UIAudio.GetComponent<AudioSource>().clip = changeModel;
        UIAudio.GetComponent<AudioSource>().Play();

    }
    void SwitchModelRight()
    {
        //获取index
        string[] sArray = Regex.Split(currentModel.name, "\\s+", RegexOptions.IgnoreCase);
        int index = Convert.ToInt32(sArray[0]);

        // Eases 5% of the way per fixed step toward 30*index degrees; for index 3 the target is
        // 90, while SwitchModelLeft aims at 30.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 30 * index, 0), 0.05f);
    }



    //向左切换模型
    public void SwitchLeft()
    {
        if (currentModel.name.Contains("1"))
        {
            return;
        }
        currentModel.eulerAngles = currentAngle;
        leftRotating = true;

        UIAudio.GetComponent<AudioSource>().clip = changeModel;
        UIAudio.GetComponent<AudioSource>().Play();

    }

    void SwitchModelLeft()
    {
        //获取index
        string[] sArray = Regex.Split(currentModel.name, "\\s+", RegexOptions.IgnoreCase);
        int index = Convert.ToInt32(sArray[0]);

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, (index - 2) * 30, 0), 0.05f);
    }


    //旋转模型
    void RotateModel()
    {
        //鼠标旋转
        if (Input.GetKey(KeyCode.Mouse0))
        {
            // Dragging sideways spins the model about the vertical axis, 10 degrees per unit of
            // mouse X movement.
            currentModel.Rotate(Vector3.down * Input.GetAxis("Mouse X") * 10);
        }


    }
}
