/*
 * Holds the star flags of nine levels in record, three per level, and stores them in Save.txt
 * under Application.persistentDataPath as lines "level s1 s2 s3". Start zeroes the table, creates
 * the file with all-zero lines if it is missing, and loads it line by line. Every frame
 * LevelUpdate unlocks each level and its arrow only when the level before has all three stars.
 * DataUpdate then writes fully starred rows back to the file. GameOver writes into record
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class LevelRecord : MonoBehaviour
{   
    /// <summary>
    /// Row i is level i+1, and the columns are stars 1 to 3, each 0 or 1.
    /// </summary>
    public int[,] record = new int[9,3];

    public List<Transform> levels;
    public List<Transform> nextButtons;

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < 9; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                record[i, j] = 0;
            }
        }

        FileCreate(Application.persistentDataPath, "/Save.txt");

        for(int i = 1; i <= 9; i++)
        {
            // A line such as "3 1 0 1" sets row 2 to 1, 0, 1. The row comes from the line's first
            // number, not from i.
            string[] arr = Regex.Split(FileRead(Application.persistentDataPath, "/Save.txt", i), "\\s+", RegexOptions.IgnoreCase);
            if(arr.Length < 4) continue;        //存档缺行时当作未通关
            record[Convert.ToInt32(arr[0]) - 1, 0] = Convert.ToInt32(arr[1]);
            record[Convert.ToInt32(arr[0]) - 1, 1] = Convert.ToInt32(arr[2]);
            record[Convert.ToInt32(arr[0]) - 1, 2] = Convert.ToInt32(arr[3]);
        }

        // Level 1 is always unlocked, because LevelUpdate only handles levels 2 to 9.
        levels[0].GetComponent<Button>().enabled = true;
        levels[0].Find("Mask").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        LevelUpdate();
        DataUpdate();
    }

    /// <summary>
    /// path and name are joined by plain concatenation, so name must carry the leading slash.
    /// </summary>
    public static void FileCreate(string path, string name)    //文件创建
    {
        if(!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        if(!System.IO.File.Exists(path + name))
        {
            System.IO.FileStream fs = new System.IO.FileStream(path + name, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Close();

            // Fills the new file with nine lines, "1 0 0 0" through "9 0 0 0". FileInit opens with
            // append off, so it overwrites any existing content.
            FileInit(path, name, " 0 0 0");
        }
    }

    public static void FileInit(string path, string name, string line)
    {
        System.IO.StreamWriter sw = new System.IO.StreamWriter(path + name, false, System.Text.Encoding.UTF8);

        for(int i = 1; i <= 9; i++)
        {
            string t = i.ToString() + line;      //写成一行，便于识别

            sw.WriteLine(t);
        }

        sw.Close();
    }

    public static void FileWrite(string path, string name, int line, string data)
    {
        string[] arr = System.IO.File.ReadAllLines(path + name, System.Text.Encoding.UTF8);
        if(arr.Length < line) Array.Resize(ref arr, line);

        for(int i = 0; i < arr.Length; i++)
        {
            if(i == line - 1)
            {
                arr[i] = data;
                break;
            }
        }

        System.IO.StreamWriter sw = new System.IO.StreamWriter(path + name, false, System.Text.Encoding.UTF8);

        for(int i = 0; i < arr.Length; i++)
        {
            sw.Write(arr[i]);
            sw.WriteLine();
        }

        sw.Flush();
        sw.Close();
    }

    /// <summary>
    /// Returns "" when the file has fewer lines. That splits into one token, which Start's length
    /// check skips.
    /// </summary>
    public static string FileRead(string path, string name, int line)         //返回一行
    {
        string[] arr = System.IO.File.ReadAllLines(path + name, System.Text.Encoding.UTF8);

        for(int i = 0; i < arr.Length; i++)
        {
            if(i == line - 1)
                return arr[i];
        }

        return "";
    }

    private void PrintRecord()
    {
        for(int i = 0; i < 9; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                Debug.Log(record[i, j]);
            }

            Debug.Log("=======");
        }

        Debug.Log("____________________");
    }

    private void LevelUpdate()     //更新Level和箭头
    {
        // Needs at least nine levels entries and eight nextButtons. Level i+1 is masked and its
        // button and arrow are off unless row i is 1 1 1.
        for(int i = 0; i < 8; i++)
        {
            if(record[i, 0] == 1 && record[i, 1] == 1 && record[i, 2] == 1)
            {
                levels[i + 1].GetComponent<Button>().enabled = true;
                levels[i + 1].Find("Mask").gameObject.SetActive(false);
                nextButtons[i].gameObject.SetActive(true);
            }
            else
            {
                levels[i + 1].GetComponent<Button>().enabled = false;
                levels[i + 1].Find("Mask").gameObject.SetActive(true);
                nextButtons[i].gameObject.SetActive(false);
            }
        }
    }

    private void DataUpdate()                //更新文件数据
    {
        // Only rows 0 to 7 are written, and only when fully starred. The file is rewritten every
        // frame while any such row exists.
        for(int i = 0; i < 8; i++)
        {
            if(record[i, 0] == 1 && record[i, 1] == 1 && record[i, 2] == 1)
            {
                string t = (i + 1).ToString() + " " + record[i, 0].ToString() + " " + record[i, 1].ToString() + " " + record[i, 2].ToString();

                FileWrite(Application.persistentDataPath, "/Save.txt", i + 1, t);
            }
        }
    }
}
