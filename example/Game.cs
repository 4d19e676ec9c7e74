/*
 * Builds the whole game scene from code, wires the scripts together through their public fields,
 * then turns text lines into player input and prints what the player would see. Build creates the
 * camera rig, the canvas pages, the level scroll, the model viewer and the two built-in levels,
 * then runs one frame. Build must come first, because AddLevel, Run and Show all read the fields
 * it fills. AddLevel builds each level twice through MakeLevel: a playable copy under scenes,
 * registered with the UI, and an inactive copy under origins, registered with ScenesControl for
 * resets. Run forwards one input line to Engine, and Show reads Engine's active objects and the
 * active level's ChessTotalControl grid to print menus, images, models and the board.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// 示例做 Unity 的那一部分：搭出场景里的物体，按字段把脚本连起来，跑帧，读玩家的输入，打印玩家看到的东西
public class Game
{
    /// <summary>
    /// Indexed by the digit of a piece tag minus one, so "B3" gives '3' - '1' = 2, which is 炮. The
    /// same order names the rule images, the model children and the model labels.
    /// </summary>
    public static readonly string[] Characters = { "兵", "车", "炮", "马", "象", "士", "将" };

    public Transform center, scenes, origins, modelScene;
    public UIControl ui;
    public ScenesControl scenesControl;
    public LevelRecord levelRecord;
    public ModelControl modelControl;

    /// <summary>
    /// Every object in the scene is made here. With no parent it becomes a root, and an inactive
    /// object hides its whole subtree from Show and from GameObject.Find.
    /// </summary>
    public static Transform Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go.transform;
    }

    public static Transform Img(Transform parent, string name, string sprite, bool active = true)
    {
        Transform t = Obj(name, parent, active);
        // The sprite carries only a name. Show lists each active object that has a sprite as
        // name=sprite, so this is what makes an image appear in the printout.
        t.gameObject.AddComponent<Image>().sprite = Art(sprite);
        return t;
    }

    // 场景里按钮的持久监听：按下时依次调用
    public static Button Btn(Transform parent, string name, bool active, params UnityAction[] calls)
    {
        Transform t = Obj(name, parent, active);
        // The button's Image has no sprite, so Show lists the object among buttons but not among
        // images unless a sprite is set later, as it is for the ChangeSound buttons.
        t.gameObject.AddComponent<Image>();
        Button b = t.gameObject.AddComponent<Button>();
        foreach (UnityAction call in calls)
            b.onClick.AddListener(call);
        return b;
    }

    /// <summary>
    /// Assets are new objects that hold only the given name, and nothing is loaded from a file.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    // 整个场景：相机支架、菜单、模型展示、关卡记录，以及关卡 "1" 和 "2"
    public static Game Build()
    {
        // Reset comes before any object is made, because every GameObject constructor registers
        // the new object in Engine.roots and Show walks Engine's objects.
        Engine.Reset();
        var g = new Game();
        g.center = Obj("Center");
        g.center.gameObject.AddComponent<CameraControl>();
        Transform cam = Obj("Main Camera", g.center);
        cam.gameObject.tag = "MainCamera";
        // The camera sits 50 units above the rig and is turned 90 degrees about x to look straight
        // down. Turning the rig about y, the angle Show prints, turns the view.
        cam.localPosition = new Vector3(0, 50, 0);
        cam.localRotation = Quaternion.Euler(90, 0, 0);
        cam.gameObject.AddComponent<Camera>();

        g.scenes = Obj("Scenes");
        // Origins starts inactive, so the reset copies of the levels under it are never active in
        // the hierarchy and never appear in Show.
        g.origins = Obj("Origins", null, false);
        ScenesControl sc = g.scenesControl = g.scenes.gameObject.AddComponent<ScenesControl>();
        sc.center = g.center;

        Transform canvas = Obj("Canvas");
        UIControl ui = g.ui = canvas.gameObject.AddComponent<UIControl>();
        AudioSource musicSource = canvas.gameObject.AddComponent<AudioSource>();
        musicSource.volume = 0.3f;
        musicSource.clip = ui.mainMusic = Clip("mainMusic");
        musicSource.Play();
        // ScenesControl gets the canvas and UIControl gets the rig through fields, which is how
        // the scripts in this scene reach each other.
        sc.UIController = canvas;
        ui.mainCamera = g.center;
        ui.levelMusic = Clip("levelMusic");
        ui.btnClick = Clip("btnClick");
        ui.scrollAduio = Clip("scroll");
        ui.changeCard = Clip("changeCard");
        ui.musicOn = Art("musicOn");
        ui.musicOff = Art("musicOff");
        ui.UISound = Obj("UISound", canvas);
        ui.UISound.gameObject.AddComponent<AudioSource>();
        ui.blankScene = Obj("BlankScene");

        ui.start = Obj("Start", canvas);
        // Button names are what press NAME in Run looks for, so renaming a button changes the
        // input the player must type.
        Btn(ui.start, "StartToChoose", true, ui.StartToChoose);
        Btn(ui.start, "Quit", true, ui.Quit);

        ui.choose = Obj("Choose", canvas, false);
        Btn(ui.choose, "ReturnToStart", true, ui.ReturnToStart);
        Btn(ui.choose, "SettingPanel", true, ui.SettingPanel);
        ui.level1 = Btn(ui.choose, "level1", true, ui.LevelChoose);
        ui.level2 = Btn(ui.choose, "level2", true, ui.LevelChoose);
        ui.level3 = Btn(ui.choose, "level3", true, ui.LevelChoose);
        ui.scroll = Img(ui.choose, "scroll", "scroll");
        ui.scrollOpen = Obj("scrollOpen", ui.choose, false);
        g.levelRecord = ui.choose.gameObject.AddComponent<LevelRecord>();
        // Each of the nine level buttons calls its own UIControl method, matched to levelNames by
        // index.
        string[] levelNames = { "First", "Second", "Third", "Forth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth" };
        UnityAction[] levelCalls = { ui.First, ui.Second, ui.Third, ui.Forth, ui.Fifth, ui.Sixth, ui.Seventh, ui.Eighth, ui.Ninth };
        for (int i = 0; i < 9; i++)
        {
            // Each page holds three buttons. i = 0, 3 and 6 create Page1 to Page3 as inactive
            // children of scrollOpen, and the next two indices reuse that page through GetChild(i
            // / 3): for example, i = 4 gives child 1, which is Page2. This works only because the
            // pages are scrollOpen's first children, with LevelChooseBack added after the loop.
            Transform page = i % 3 == 0 ? Obj("Page" + (i / 3 + 1), ui.scrollOpen, false) : ui.scrollOpen.GetChild(i / 3);
            Button level = Btn(page, levelNames[i], true, levelCalls[i]);
            // Every level button starts with a locked Mask image on it, and LevelRecord receives
            // the nine buttons in order.
            Img(level.transform, "Mask", "locked");
            g.levelRecord.levels.Add(level.transform);
            // Only eight arrows are made, Next1 to Next8, each on the page of the level before it.
            // The ninth level has none, so nextButtons holds one entry fewer than levels.
            if (i < 8)
                g.levelRecord.nextButtons.Add(Img(page, "Next" + (i + 1), "arrow", false));
        }
        Btn(ui.scrollOpen, "LevelChooseBack", true, ui.LevelChooseBack);

        ui.settingMask = Img(ui.choose, "settingMask", "mask", false);
        ui.settingPanel = Obj("settingPanel", ui.choose, false);
        Btn(ui.settingPanel, "ModelPanel", true, ui.ModelPanel);
        Btn(ui.settingPanel, "TipsPanel", true, ui.TipsPanel);
        ui.music = Btn(ui.settingPanel, "ChangeSound", true, ui.ChangeSound);
        // The sound buttons start with the musicOn sprite, so they show up in the images line.
        ui.music.GetComponent<Image>().sprite = ui.musicOn;
        // The settings back button sits on the choose page, not inside settingPanel, and starts
        // inactive.
        ui.settingBackBtn = Btn(ui.choose, "ShutDownSettingPanel", false, ui.ShutDownSettingPanel).transform;

        ui.tips = Obj("Tips", canvas, false);
        ui.Rules = Obj("Rules", ui.tips);
        for (int i = 0; i < 7; i++)
        {
            // Seven toggles, chess1 to chess7, all report to UIControl.Tips. Each is made at the
            // same index as a hidden rule image named after its character, so chess3 pairs with
            // "rule 炮".
            Toggle chess = Obj("chess" + (i + 1), ui.tips).gameObject.AddComponent<Toggle>();
            chess.onValueChanged.AddListener(ui.Tips);
            ui.chesses.Add(chess);
            Img(ui.Rules, "Rule" + (i + 1), "rule " + Characters[i], false);
        }
        Btn(ui.tips, "TipsPanelBack", true, ui.TipsPanelBack);

        ui.game = Obj("Game", canvas, false);
        ui.pause = Btn(ui.game, "Pause", true, ui.Pause);
        ui.pauseMask = Img(ui.game, "pauseMask", "mask", false);
        ui.pauseStart = Btn(ui.game, "PauseStart", false, ui.PauseStart);
        ui.pauseMusic = Btn(ui.game, "ChangeSound", false, ui.ChangeSound);
        ui.pauseMusic.GetComponent<Image>().sprite = ui.musicOn;
        // The listeners run in the order given: ResetLevel, then CountReset, then PauseStart.
        ui.pauseReset = Btn(ui.game, "ResetLevel", false, sc.ResetLevel, ui.CountReset, ui.PauseStart);
        ui.pauseBack = Btn(ui.game, "BackToLevel", false, ui.BackToLevel);

        // 模型展示：第 n 个模型在中心转到 30 * (n - 1) 度时朝前
        g.modelScene = ui.modelScene = Obj("ModelScene", null, false);
        // ModelCenter is the object whose y rotation brings a model to the front. Blue holds the
        // seven models, and Red starts inactive with no children.
        ModelControl mc = g.modelControl = Obj("ModelCenter", g.modelScene).gameObject.AddComponent<ModelControl>();
        mc.blue = Obj("Blue", mc.transform);
        mc.red = Obj("Red", mc.transform, false);
        mc.CCBlue = Obj("CCBlue", g.modelScene, false);
        for (int n = 1; n <= 7; n++)
        {
            // Children are named like "1 兵", and these are the names Show lists under models. For
            // example, n = 4 gives "4 马" at -90 degrees.
            Obj(n + " " + Characters[n - 1], mc.blue).localRotation = Quaternion.Euler(0, -30 * (n - 1), 0);
            // CCBlue starts inactive and holds one label image per character, in the same order as
            // the models.
            Img(mc.CCBlue, Characters[n - 1], "label " + Characters[n - 1]);
        }
        mc.UIAudio = Obj("UIAudio", g.modelScene);
        mc.UIAudio.gameObject.AddComponent<AudioSource>();
        mc.changeModel = Clip("changeModel");
        ui.model = Obj("Model", canvas, false);
        Btn(ui.model, "SwitchLeft", true, mc.SwitchLeft);
        Btn(ui.model, "SwitchRight", true, mc.SwitchRight);
        Btn(ui.model, "ShutDownModelPanel", true, ui.ShutDownModelPanel);

        // 关卡 1 可赢可输：推开 (8,5) 的石块打通到终点 (9,5) 的路；把它推上终点就输
        g.AddLevel("1 Rocks", "B1 8 6, B1 7 5, B7 2 9, R1 0 9, o 8 5, o 9 4, o 9 6");
        // Level 2 puts a blue 兵 at (5,3), a blue 将 at (0,9), a red 兵 at (5,5) and rocks at (8,0)
        // and (9,1). Levels from the command line are added after these two.
        g.AddLevel("2 Strike", "B1 5 3, B7 0 9, R1 5 5, o 8 0, o 9 1");
        // One frame runs before Build returns, so the first Show already reflects that frame.
        Engine.Frame();
        return g;
    }

    // 关卡及其初始副本（供 ResetLevel）；布局如 "B1 8 6, R7 0 9, o 8 5"：蓝/红棋子加 tag，或石块 o，再加格子 x z
    public Transform AddLevel(string name, string layout)
    {
        Transform level = MakeLevel(name, layout, scenes);
        level.gameObject.SetActive(false);
        ui.scenes.Add(level);
        // An identical copy goes under origins and into originScenes. Both lists grow together, so
        // the same index names a level and its copy: the first command-line level is index 2 in
        // both.
        Transform origin = MakeLevel(name, layout, origins);
        origin.gameObject.SetActive(false);
        scenesControl.originScenes.Add(origin);
        return level;
    }

    /// <summary>
    /// Builds one level from its layout: a 10 by 10 map, the pieces and rocks, the turn display and
    /// the end-of-level panel, all under one root named after the level.
    /// </summary>
    Transform MakeLevel(string name, string layout, Transform parent)
    {
        Transform level = Obj(name, parent);
        Transform total = Obj("ChessController", level);
        Transform map = Obj("Map", level);
        // Grid cell (gx, gz) has its centre at world (gx * 10 - 45, gz * 10 - 45) and is named by
        // those world numbers, so (8, 5) is "35 5". Show finds cells by this name, so the formula
        // here and the one in Show must match.
        for (int x = -45; x <= 45; x += 10)
        {
            for (int z = -45; z <= 45; z += 10)
            {
                Transform cell = Obj(x + " " + z, map);
                cell.gameObject.layer = LayerMask.NameToLayer("Water");
                cell.position = new Vector3(x, 0, z);
                // The 10 by 10 collider covers the whole cell. The outline starts off, and Show
                // marks a cell with * while its outline is on.
                cell.gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
                cell.gameObject.AddComponent<MapRaycastHit>();
                cell.gameObject.AddComponent<Outline>().enabled = false;
            }
        }
        // ChessTotalControl gets the map, and Show reads its array and counters.
        ChessTotalControl tc = total.gameObject.AddComponent<ChessTotalControl>();
        tc.map = map;
        Transform chess = Obj("Chess", level), enemies = Obj("Enemies", level), stones = Obj("Stones", level), moveTurn = Obj("MoveTurn", level);
        Transform chessJ = null, chessS = null;
        // Entries are split at commas and trimmed, then split into fields at single spaces. Two
        // spaces in a row leave an empty field, which int.Parse rejects.
        foreach (string entry in layout.Split(','))
        {
            string[] p = entry.Trim().Split(' ');
            // A rock is named Rock and goes under Stones. Any other entry is named by its digit
            // and goes under Chess when the first letter is B and under Enemies otherwise, so "R1"
            // becomes 兵 under Enemies. A digit outside 1 to 7 falls outside Characters.
            Transform piece = Obj(p[0] == "o" ? "Rock" : Characters[p[0][1] - '1'], p[0] == "o" ? stones : p[0][0] == 'B' ? chess : enemies);
            // Uses the same grid-to-world formula as the cells, raised to y = 1 above the map, so
            // "8 6" gives (35, 1, 15).
            piece.position = new Vector3(int.Parse(p[1]) * 10 - 45, 1, int.Parse(p[2]) * 10 - 45);
            BoxCollider box = piece.gameObject.AddComponent<BoxCollider>();
            // Pieces and rocks use an 8 by 8 collider, smaller than the 10 by 10 cell.
            box.size = new Vector3(8, 0.8f, 8);
            if (p[0] == "o")
            {
                // Rocks get a trigger collider and RockHitControl, but no layer, tag, model or
                // sounds.
                box.isTrigger = true;
                piece.gameObject.AddComponent<RockHitControl>();
                continue;
            }
            // The layer tells Show's models line which side a piece is on. The tag keeps only the
            // digit, so "B7" gets the tag "7".
            piece.gameObject.layer = LayerMask.NameToLayer(p[0][0] == 'B' ? "Blue" : "Red");
            piece.gameObject.tag = p[0].Substring(1);
            piece.gameObject.AddComponent<AudioSource>();
            ChessControl cc = piece.gameObject.AddComponent<ChessControl>();
            // The model floats 3 units above the piece and carries ChessIdleMode, and Show prints
            // its world height.
            cc.model = Obj("model", piece);
            cc.model.localPosition = new Vector3(0, 3, 0);
            cc.model.gameObject.AddComponent<ChessIdleMode>();
            cc.chess = Obj("chess", piece);
            cc.chess.gameObject.AddComponent<Outline>();
            // Every piece in a level shares that level's ChessController, Enemies and MoveTurn
            // objects.
            cc.totalControl = total;
            cc.enemiesControl = enemies;
            cc.moveTrun = moveTurn;
            cc.click = Clip("click");
            cc.shift = Clip("shift");
            cc.hitRock = Clip("hitRock");
            cc.attack = Clip("attack");
            // Only the first blue 7 and the first red 7 are kept for GameOver. A layout without
            // one leaves that field null, as level 1 does for the red side.
            if (p[0] == "B7" && chessJ == null)
                chessJ = piece;
            if (p[0] == "R7" && chessS == null)
                chessS = piece;
        }
        enemies.gameObject.AddComponent<EnemiesControl>().moveTrun = moveTurn;
        stones.gameObject.AddComponent<StonesProbe>();
        MoveTurnControl turn = moveTurn.gameObject.AddComponent<MoveTurnControl>();
        turn.playerTurn = Img(moveTurn, "PlayerTurn", "playerTurn", false);
        turn.enemyTurn = Img(moveTurn, "EnemyTurn", "enemyTurn", false);

        // 结算面板、提示，和 GameOver 的字段；GameOver 最后加入，在同一帧的棋盘更新之后判断
        GameOver over = level.gameObject.AddComponent<GameOver>();
        level.gameObject.AddComponent<AudioSource>().enabled = false;
        over.chessJ = chessJ;
        over.chessS = chessS;
        over.chessTotalControl = total;
        over.center = center;
        over.levelRecord = levelRecord.transform;
        over.stones = stones;
        over.success = Art("success");
        over.failed = Art("failed");
        over.starBright = Art("starBright");
        over.starDim = Art("starDim");
        over.targetOn = Art("targetOn");
        over.targetOff = Art("targetOff");
        over.successSound = Clip("successSound");
        over.failedSound = Clip("failedSound");
        over.gameOver = Obj("GameOver", level, false);
        // Three dim stars, Star1 to Star3, start hidden inside the GameOver panel.
        for (int i = 1; i <= 3; i++)
            Img(over.gameOver, "Star" + i, "starDim", false);
        Transform result = Img(over.gameOver, "Result", "failed", false);
        // Each end-of-level button calls GameOver first, then the scene or UI action: Back then
        // NextLevel, Reset then ResetLevel, and Back then BackToLevel.
        over.next = Btn(result, "NextLevel", true, over.Back, scenesControl.NextLevel);
        over.reset = Btn(over.gameOver, "Reset", false, over.Reset, scenesControl.ResetLevel);
        over.back = Btn(over.gameOver, "Back", false, over.Back, ui.BackToLevel);
        // The Target button hangs directly on the level and starts hidden with the targetOff
        // sprite. It carries a hint image named after the level, such as "hint 1 Rocks".
        over.target = Btn(level, "Target", false, over.Target).transform;
        over.target.GetComponent<Image>().sprite = over.targetOff;
        Img(over.target, "Hint", "hint " + name, false);
        Img(over.target, "Goal", "goal");
        return level;
    }

    // 一行玩家输入：click X Y, drag DX, press NAME, wait SECONDS
    public void Run(string line)
    {
        // Splits the line into the command and the rest, so a NAME after press may contain spaces.
        // An empty line leaves w empty, so w[0] throws IndexOutOfRangeException and the catch
        // prints the usage line.
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (w[0] == "click")
            {
                // Numbers parse with the invariant culture, so 0.5 needs a dot in any locale.
                // "click 3" has no xy[1], so it also ends in the usage line.
                string[] xy = w[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Engine.Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            else if (w[0] == "drag")
                Engine.Drag(float.Parse(w[1], CultureInfo.InvariantCulture));
            else if (w[0] == "press")
            {
                // Only press runs a frame here, so the press takes effect before Show. The other
                // commands call Engine without running a frame here.
                if (!Engine.Press(w[1]))
                    Console.WriteLine("no active button or toggle named " + w[1]);
                Engine.Frame();
            }
            else if (w[0] == "wait")
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
            else
                Console.WriteLine("unknown input: " + line);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // Only bad numbers and missing fields are caught, and any other exception leaves Run.
            Console.WriteLine("input lines: click X Y | drag DX | press NAME | wait SECONDS");
        }
    }

    // 玩家看到的：激活的按钮与开关、显示的图片、相机支架的转角、模型、当前关卡的棋盘
    public string Show()
    {
        var sb = new StringBuilder();
        // One snapshot of the active objects feeds every line, and an object appears in every list
        // it qualifies for.
        var shown = Engine.Objects().Where(o => o.activeInHierarchy).ToList();
        // A disabled Button is still listed, marked (locked).
        sb.AppendLine("buttons: " + string.Join(" ", shown.Where(o => o.GetComponent<Button>() != null)
            .Select(o => o.name + (o.GetComponent<Button>().enabled ? "" : "(locked)"))));
        sb.AppendLine("toggles: " + string.Join(" ", shown.Where(o => o.GetComponent<Toggle>() != null)
            .Select(o => o.name + (o.GetComponent<Toggle>().isOn ? "(on)" : ""))));
        // Images without a sprite, such as plain button backgrounds, are left out.
        sb.AppendLine("images: " + string.Join(" ", shown.Where(o => o.GetComponent<Image>()?.sprite != null)
            .Select(o => o.name + "=" + o.GetComponent<Image>().sprite.name)));
        // Prints the rig's y angle, rounded to whole degrees in [0, 360).
        sb.AppendLine("camera turned to " + center.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture));
        // The models line appears only while the model scene is active. With no current model, its
        // name and angle print empty.
        if (modelScene.gameObject.activeInHierarchy)
            sb.AppendLine("models: " + string.Join(", ", shown.Where(o => o.transform.parent == modelControl.blue).Select(o => o.name))
                + "; front: " + modelControl.currentModel?.name + ", turned to " + modelControl.currentModel?.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture));
        // Takes the first active level under scenes. On the menus no level is active, so Show
        // stops after the general lines.
        Transform level = Enumerable.Range(0, scenes.childCount).Select(scenes.GetChild).FirstOrDefault(t => t.gameObject.activeInHierarchy);
        if (level == null)
            return sb.ToString();
        // Transform.Find looks only at direct children by name, so these names must match the ones
        // MakeLevel uses.
        ChessTotalControl tc = level.Find("ChessController").GetComponent<ChessTotalControl>();
        sb.AppendLine("level " + level.name + ": " + (level.Find("MoveTurn").GetComponent<MoveTurnControl>().turn ? "your turn" : "enemies' turn")
            + ", moves " + tc.moveCount + ", hits " + tc.hitCount + ", enemy moves " + level.Find("Enemies").GetComponent<EnemiesControl>().moveCount);
        // Rows print from z = 9 down to 0, so a larger z appears higher on screen. Each cell value
        // from 0 to 3 picks a character from ".oRB" (2 prints R), followed by * if the cell's
        // outline is on.
        for (int z = 9; z >= 0; z--)
        {
            sb.Append(z + " ");
            for (int x = 0; x < 10; x++)
                sb.Append(".oRB"[tc.array[x, z]]).Append(tc.map.Find((x * 10 - 45) + " " + (z * 10 - 45)).GetComponent<Outline>().enabled ? '*' : ' ');
            sb.AppendLine();
        }
        sb.AppendLine("  0 1 2 3 4 5 6 7 8 9");
        // A model belongs to this level when its great-grandparent is the level (model, piece,
        // Chess or Enemies, level). The prefix comes from the piece's layer, and the height is the
        // model's world y with two decimals.
        sb.AppendLine("models floating at: " + string.Join(" ", shown.Where(o => o.name == "model" && o.transform.parent.parent.parent == level)
            .Select(o => (o.transform.parent.gameObject.layer == LayerMask.NameToLayer("Blue") ? "B" : "R") + o.transform.parent.name + "=" + o.transform.position.y.ToString("F2", CultureInfo.InvariantCulture))));
        return sb.ToString();
    }
}
