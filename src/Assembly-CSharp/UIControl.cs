/*
 * Drives the menu screens, level selection, pause overlay and sound. Menu methods switch panels on
 * and off and play the click sound through UISound, while Scene activates the level whose name
 * contains a given number and makes it currentScene. Update then re-finds that level's
 * ChessController and Enemies every frame, so Pause, BackToLevel and CountReset act on the level
 * currently shown and need a level to have been entered first. Music plays from this object's
 * AudioSource and effects from UISound, and ChangeSound mutes or restores both together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
    public Transform mainCamera;
    public Transform chessTotalControl;
    public Transform enemiesControl;
    public Transform start;
    public Transform choose;
    public Transform model;
    public Transform tips;
    public Transform game;

    public Transform settingMask;
    public Transform settingPanel;
    public Transform settingBackBtn;
    public Button level1;
    public Button level2;
    public Button level3;

    public Transform scroll;
    public Transform scrollOpen;

    public List<Toggle> chesses;
    public Transform Rules;

    public Button music;
    public Sprite musicOn;
    public Sprite musicOff;

    public AudioClip mainMusic;
    public AudioClip levelMusic;

    public AudioClip btnClick;
    public AudioClip scrollAduio;
    public AudioClip changeCard;
    public Transform UISound;


    public Button pause;
    //pause专属
    public Button pauseStart;
    public Button pauseMusic;
    public Button pauseReset;
    public Button pauseBack;
    public Transform pauseMask;

    public Transform blankScene;
    public Transform modelScene;
    public Transform testScene;
    public Transform currentScene;
    public List<Transform> scenes;

    void Start()
    {
        start.gameObject.SetActive(true);
        choose.gameObject.SetActive(false);
        blankScene.gameObject.SetActive(true);
        // The camera starts in its automatic mode on the title screen; Scene turns that mode off
        // and BackToLevel turns it back on.
        mainCamera.GetComponent<CameraControl>().auto = true;

        //关卡界面
        level1.onClick.AddListener(delegate ()
        {
            LevelOne();
        });

        level2.onClick.AddListener(delegate ()
        {
            LevelTwo();
        });

        level3.onClick.AddListener(delegate ()
        {
            LevelThree();
        });


    }


    // Update is called once per frame
    void Update()
    {
        // Until a level is entered currentScene is null, and the cached controllers keep whatever
        // values they already had.
        if (currentScene != null)
        {
            chessTotalControl = currentScene.Find("ChessController");
            enemiesControl = currentScene.Find("Enemies");
        }
    }

    public void StartToChoose()
    {
        start.gameObject.SetActive(false);
        choose.gameObject.SetActive(true);
    }

    public void ReturnToStart()
    {
        start.gameObject.SetActive(true);
        choose.gameObject.SetActive(false);
        blankScene.gameObject.SetActive(true);

        ButtonClick();
    }

    public void SettingPanel()
    {
        settingMask.gameObject.SetActive(true);
        settingPanel.gameObject.SetActive(true);
        StartCoroutine(SettingBackBtn());

        ButtonClick();
    }

    IEnumerator SettingBackBtn()
    {
        // The back button appears one second after the panel opens.
        yield return new WaitForSeconds(1f);
        settingBackBtn.gameObject.SetActive(true);
        // This stops every coroutine on this component, not only this one.
        StopAllCoroutines();
    }
    public void ShutDownSettingPanel()
    {
        settingMask.gameObject.SetActive(false);
        settingPanel.gameObject.SetActive(false);
        settingBackBtn.gameObject.SetActive(false);

        ButtonClick();
    }

    public void ModelPanel()
    {
        start.gameObject.SetActive(false);
        choose.gameObject.SetActive(false);
        model.gameObject.SetActive(true);
        mainCamera.gameObject.SetActive(false);
        blankScene.gameObject.SetActive(false);
        modelScene.gameObject.SetActive(true);

        ButtonClick();
    }

    public void ShutDownModelPanel()
    {
        choose.gameObject.SetActive(true);
        model.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        blankScene.gameObject.SetActive(true);
        modelScene.gameObject.SetActive(false);

        ShutDownSettingPanel();
        ButtonClick();
    }

    public void TipsPanel()
    {
        choose.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        // Rules and chesses are paired by index, and both need at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            Rules.GetChild(i).gameObject.SetActive(false);
        }

        ShutDownSettingPanel();
        ButtonClick();
    }

    public void TipsPanelBack()
    {
        choose.gameObject.SetActive(true);
        tips.gameObject.SetActive(false);
        for (int i = 0; i < 7; i++)
        {
            Rules.GetChild(i).gameObject.SetActive(false);
        }

        ButtonClick();
    }

    public void Tips()
    {
        for (int i = 0; i < 7; i++)
        {
            Rules.GetChild(i).gameObject.SetActive(false);
            // Every page is hidden first, and only pages whose toggle is on are shown again.
            if (chesses[i].isOn)
            {
                Rules.GetChild(i).gameObject.SetActive(true);
            }
        }

        UISound.GetComponent<AudioSource>().clip = changeCard;
        UISound.GetComponent<AudioSource>().Play();
    }

    public void LevelChoose()
    {
        level1.gameObject.SetActive(false);
        level2.gameObject.SetActive(false);
        level3.gameObject.SetActive(false);
        scroll.gameObject.SetActive(false);

        scrollOpen.gameObject.SetActive(true);

        ScrollOpen();

    }

    public void LevelOne()
    {
        scrollOpen.GetChild(0).gameObject.SetActive(true);
    }

    public void LevelTwo()
    {
        scrollOpen.GetChild(1).gameObject.SetActive(true);
    }

    public void LevelThree()
    {
        scrollOpen.GetChild(2).gameObject.SetActive(true);
    }

    public void LevelChooseBack()
    {
        level1.gameObject.SetActive(true);
        level2.gameObject.SetActive(true);
        level3.gameObject.SetActive(true);
        scroll.gameObject.SetActive(true);

        scrollOpen.GetChild(0).gameObject.SetActive(false);
        scrollOpen.GetChild(1).gameObject.SetActive(false);
        scrollOpen.GetChild(2).gameObject.SetActive(false);

        scrollOpen.gameObject.SetActive(false);

    }


    //每个关卡绑定包含相应词的按钮
    public void Scene(string name)
    {
        choose.gameObject.SetActive(false);
        game.gameObject.SetActive(true);
        blankScene.gameObject.SetActive(false);

        // Stops the menu music before the level starts.
        transform.GetComponent<AudioSource>().Stop();

        mainCamera.GetComponent<CameraControl>().auto = false;

        mainCamera.rotation = new Quaternion(0, 0, 0, 0);
        foreach (Transform e in scenes)
        {
            // Matching is by substring; the last scene whose name contains the string becomes
            // currentScene, and all others are hidden.
            if (e.name.Contains(name))
            {
                currentScene = e;
                // Entering a level clears pause on both its chess controller and the camera.
                currentScene.Find("ChessController").GetComponent<ChessTotalControl>().isPause = mainCamera.GetComponent<CameraControl>().isPause = false;
                e.gameObject.SetActive(true);

            }
            else
            {
                e.gameObject.SetActive(false);
            }
        }
    }

    public void First()
    {
        Scene("1");
    }
    public void Second()
    {
        Scene("2");
    }
    public void Third()
    {
        Scene("3");
    }

    public void Forth()
    {
        Scene("4");
    }

    public void Fifth()
    {
        Scene("5");
    }
    public void Sixth()
    {
        Scene("6");
    }
    public void Seventh()
    {
        Scene("7");
    }

    public void Eighth()
    {
        Scene("8");
    }

    public void Ninth()
    {
        Scene("9");
    }

    /// <summary>
    /// True shows the pause overlay and its buttons and hides the pause button; false does the
    /// reverse.
    /// </summary>
    private void PauseSetting(bool a)
    {
        pause.gameObject.SetActive(!a);
        pauseMask.gameObject.SetActive(a);
        pauseStart.gameObject.SetActive(a);
        pauseBack.gameObject.SetActive(a);
        pauseMusic.gameObject.SetActive(a);
        pauseReset.gameObject.SetActive(a);

        ButtonClick();

        // The chess controller and the camera are given the same pause value.
        chessTotalControl.GetComponent<ChessTotalControl>().isPause = mainCamera.GetComponent<CameraControl>().isPause = a;
    }

    public void Pause()
    {
        // Pausing is refused while the chess controller reports alreadyClicked.
        if (chessTotalControl.GetComponent<ChessTotalControl>().alreadyClicked)
        {
            return;
        }

        PauseSetting(true);
    }

    public void PauseStart()
    {
        PauseSetting(false);
    }

    public void BackToLevel()
    {
        choose.gameObject.SetActive(true);
        game.gameObject.SetActive(false);
        blankScene.gameObject.SetActive(true);
        currentScene.gameObject.SetActive(false);

        mainCamera.GetComponent<CameraControl>().auto = true;

        mainCamera.rotation = new Quaternion(0, 0, 0, 0);

        //计数器归零
        chessTotalControl.GetComponent<ChessTotalControl>().moveCount = 0;
        chessTotalControl.GetComponent<ChessTotalControl>().hitCount = 0;
        // The enemy move count is cleared here as well, whereas CountReset clears only the chess
        // counters.
        enemiesControl.GetComponent<EnemiesControl>().moveCount = 0;


        //星星归宗
        currentScene.GetComponent<GameOver>().star1 = currentScene.GetComponent<GameOver>().star2 = currentScene.GetComponent<GameOver>().star3 = 0;

        ButtonClick();

        transform.GetComponent<AudioSource>().clip = mainMusic;
        transform.GetComponent<AudioSource>().Play();

        // Leaves the level unpaused, so the pause button shows again when the next level starts.
        PauseStart();
    }

    //reset计数器
    public void CountReset()
    {
        //计数器归零
        chessTotalControl.GetComponent<ChessTotalControl>().moveCount = 0;
        chessTotalControl.GetComponent<ChessTotalControl>().hitCount = 0;
    }

    //所有开关按钮音效
    public void ButtonClick()
    {
        UISound.GetComponent<AudioSource>().clip = btnClick;
        UISound.GetComponent<AudioSource>().Play();
    }

    //卷轴展开音效
    public void ScrollOpen()
    {
        UISound.GetComponent<AudioSource>().clip = scrollAduio;
        UISound.GetComponent<AudioSource>().Play();
    }

    //声音开关按钮
    public void ChangeSound()
    {

        // The muted state is read from the music volume alone: zero restores music to 0.3 and
        // effects to 1, and any other value mutes both; the sprites on both music buttons follow.
        if (transform.GetComponent<AudioSource>().volume == 0)
        {
            transform.GetComponent<AudioSource>().volume = 0.3f;
            UISound.GetComponent<AudioSource>().volume = 1;
            music.GetComponent<Image>().sprite = musicOn;
            pauseMusic.GetComponent<Image>().sprite = musicOn;
        }
        else
        {
            transform.GetComponent<AudioSource>().volume = 0f;
            UISound.GetComponent<AudioSource>().volume = 0f;
            music.GetComponent<Image>().sprite = musicOff;
            pauseMusic.GetComponent<Image>().sprite = musicOff;
        }

    }

    public void Quit()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }

}
