/*
 * Tracks the active level among this object's children and resets it by copying piece positions
 * from a fresh instance of its prefab. It also advances to the next numbered level and tells
 * UIControl which scene is now current.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class ScenesControl : MonoBehaviour
{
    public Transform UIController;
    public Transform center;
    public Transform currentScene;
    public List<Transform> originScenes;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GetCurrentScene();
    }

    public void GetCurrentScene()
    {
        // If several children are active, the last one in order wins.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy == true)
            {
                currentScene = transform.GetChild(i);
            }
        }

    }

    //重置按钮
    public void ResetLevel()
    {
        //center归位
        center.rotation = new Quaternion(0, 0, 0, 0);

        GetCurrentScene();
        string sceneName = currentScene.name;


        //在当前位置加载未加载的初始预制体
        foreach (Transform e in originScenes)
        {
            if (e.name == sceneName)
            {
                // Unity names the copy with a "(Clone)" suffix, which the Find below relies on;
                // the prefab's name must equal the scene's name exactly.
                Instantiate(e, transform);

            }
        }

        Transform clone = transform.Find(currentScene.name + "(Clone)");
        // Children of the clone and of the live scene are matched by index, so both must keep the
        // same child order.
        for (int i = 0; i < clone.childCount; i++)
        {

            //去除计时器
            if (currentScene.GetChild(i).name == "ChessController")
            {
                currentScene.GetChild(i).GetComponent<ChessTotalControl>().moveCount = 0;
                currentScene.GetChild(i).GetComponent<ChessTotalControl>().hitCount = 0;

            }
            if (currentScene.GetChild(i).name == "Chess" || currentScene.GetChild(i).name.Contains("Stones") || currentScene.GetChild(i).name.Contains("Enemies"))
            {
                if (currentScene.GetChild(i).name.Contains("Enemies"))
                {
                    currentScene.GetChild(i).GetComponent<EnemiesControl>().moveCount = 0;
                }
                for (int j = 0; j < currentScene.GetChild(i).childCount; j++)
                {
                    // Each piece returns to the start position of its counterpart in the clone and
                    // is reactivated, which brings back pieces that were removed during play.
                    currentScene.GetChild(i).GetChild(j).position = clone.GetChild(i).GetChild(j).position;
                    currentScene.GetChild(i).GetChild(j).gameObject.SetActive(true);
                    if (!currentScene.GetChild(i).name.Contains("Stones"))
                    {
                        currentScene.GetChild(i).GetChild(j).GetComponent<AudioSource>().clip = null;
                    }

                }

            }
        }
        // The clone only supplies positions and is removed once they are copied.
        Destroy(clone.gameObject);
    }




    //进入下一关
    public void NextLevel()
    {

        currentScene.gameObject.SetActive(false);
        //获取index
        string[] sArray = Regex.Split(currentScene.name, "\\s+", RegexOptions.IgnoreCase);
        int index = Convert.ToInt32(sArray[0]);

        for (int i = 0; i < transform.childCount; i++)
        {
            // For a scene named "2 ...", every child whose name contains "3" is activated and
            // handed to UIControl.
            if (transform.GetChild(i).name.Contains((index + 1).ToString()))
            {
                transform.GetChild(i).gameObject.SetActive(true);
                UIController.GetComponent<UIControl>().currentScene = transform.GetChild(i);   //UIControl 随之切换到下一关
            }

        }


    }

}
