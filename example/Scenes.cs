/*
 * Builds the three scenes in code and registers each builder with FrameLoop under the scene's
 * name. Every builder creates GameObjects through Make, adds components and fills the scripts'
 * public fields with the components it made, so the names and wiring here are what the scripts
 * find at run time. AddCamera comes first in each builder because lane positions and sprite widths
 * read the screen width through MUtils, which goes through Camera.main. Buttons come from
 * AddButton, which pairs each Button with a child Text label.
 */
using System.Collections.Generic;
using Stubs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the three scenes, built in code with the names, components and fields the
/// scripts look up. Sprites are blank placeholders with a size in world units.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// World y of the egg row; the best line sits 10 above it at y 7, and the finger buttons sit
    /// below it at -4.3.
    /// </summary>
    private const float StoneY = -3;

    public static void Register()
    {
        // The keys must match the names given to SceneManager.LoadScene, such as "MainScene" from
        // the tutorial controller; FrameLoop.Load indexes its builders by name, so an unregistered
        // name throws KeyNotFoundException.
        FrameLoop.Register("EntryScene", BuildEntryScene);
        FrameLoop.Register("MainScene", BuildMainScene);
        FrameLoop.Register("TeachScene", BuildTeachScene);
    }

    private static void BuildEntryScene()
    {
        AddCamera();
        var title = Make("StartTitle").AddComponent<Text>();
        // The controller's startButton field takes the button's Text label, not the Button; the
        // Button itself only carries the StartButton script added next.
        var startButton = AddButton("StartButton", null, out var startLabel);
        startButton.gameObject.AddComponent<StartButton>();
        AddButton("GuidanceBtn", null, out _);
        AddButton("ShareBtn", null, out _);
        var controller = Make("EntrySceneController").AddComponent<EntrySceneController>();
        controller.startTitle = title;
        controller.startButton = startLabel;
    }

    private static void BuildMainScene()
    {
        AddCamera();
        AddBackground();

        var factory = Make("RoadblockFactory", null, 0, 6).AddComponent<RoadblockFactory>();
        // The roadblock template comes from FrameLoop.Prefab, an object outside the scene, and
        // gets the same tag, sprite, collider and Roadblock parts as the tutorial's placed blocks.
        factory.Roadblock = FrameLoop.Prefab("Roadblock");
        AddRoadblockParts(factory.Roadblock);

        AddPlayer();
        AddButton("AgainGame", null, out _);
        AddButton("MoreLifeAgainGame", null, out _);
        AddSprite(Make("BestLine", null, 0, StoneY + 10), "best-line", MUtils.GetScreenWidthOfWorld(), 0.05f);
        AddSprite(Make("NewScore", null, 0, 2), "new-score", 2, 0.6f);

        var adsPanel = Make("AdsPanel").AddComponent<AdsPanel>();
        adsPanel.ScoreText = Make("AdsScore", adsPanel.transform).AddComponent<Text>();
        // The out arguments write straight into the panel's text fields, so each button and its
        // label are wired in one call.
        adsPanel.AdsButton = AddButton("AdsButton", adsPanel.transform, out adsPanel.AdsText);
        adsPanel.ShowGameOverBtn = AddButton("ShowGameOverBtn", adsPanel.transform, out adsPanel.ShowGameOverText);

        var score = Make("Score", null, 0, 4.5f).AddComponent<Score>();
        score.mScoreText = score.gameObject.AddComponent<Text>();

        var dialog = Make("GameOverDialog").AddComponent<GameOverDialog>();
        dialog.ScoreText = Make("GameOverScore", dialog.transform).AddComponent<Text>();
        dialog.BestScoreText = Make("GameOverBest", dialog.transform).AddComponent<Text>();
        dialog.mShowVideo = Make("GameOverVideo", dialog.transform).AddComponent<Text>();
        dialog.HomeButton = AddButton("HomeButton", dialog.transform, out dialog.mReturnHome);
        dialog.RestartButton = AddButton("RestartButton", dialog.transform, out dialog.mAgain);

        var best = Make("BestGameOverDialog").AddComponent<BestGameOverDialog>();
        best.ScoreText = Make("RecordScore", best.transform).AddComponent<Text>();
        best.BestScoreText = Make("RecordBest", best.transform).AddComponent<Text>();
        best.mShowVideo = Make("RecordVideo", best.transform).AddComponent<Text>();
        best.HomeButton = AddButton("RecordHomeButton", best.transform, out best.mReturnHome);
        best.RestartButton = AddButton("RecordRestartButton", best.transform, out best.mAgain);
        best.ShareButton = AddButton("ShareButton", best.transform, out best.mShare);
        best.sharePanel = Make("SharePanel", best.transform).transform;
        best.sharePanelText = Make("SharePanelText", best.sharePanel).AddComponent<Text>();
        Make("Screenshot", best.sharePanel).AddComponent<Image>().sprite = new Sprite("screenshot", 4, 7);

        Make("SceneLaunch").AddComponent<SceneLaunch>();
    }

    private static void BuildTeachScene()
    {
        AddCamera();
        AddBackground();

        // The middle pair in lanes 1 and 2 above the screen, the side pair in lanes 0 and 3 higher.
        var factory = Make("RoadBlockTeachFactory").AddComponent<RoadBlockTeachFactory>();
        factory.Speed = 3;
        factory.mTeachRoadblock = new List<Roadblock>();
        // Each entry is (lane, y); the middle pair is at indexes 0 and 1 and the side pair at 2
        // and 3, and the index also names the objects Roadblock0 to Roadblock3.
        var places = new[] { (1, 8f), (2, 8f), (0, 13f), (3, 13f) };
        for (int i = 0; i < places.Length; i++)
        {
            // Lane maps 0 to 3 to width times -3/8, -1/8, 1/8 and 3/8, so with a screen 8 units
            // wide the lanes sit at x -3, -1, 1 and 3, a quarter width apart; half a lane is width
            // / 8, as the tutorial measures it.
            var block = Make("Roadblock" + i, null, Lane(places[i].Item1), places[i].Item2);
            factory.mTeachRoadblock.Add(AddRoadblockParts(block));
        }

        AddPlayer();
        // TeachText, RoadBlockTeachFactory, Background and the egg and finger-button names are
        // what SceneTeachController.OnInit looks up with GameObject.Find, so renaming any of them
        // breaks the tutorial's set-up.
        Make("TeachText", null, 0, 1).AddComponent<Text>();
        Make("SceneLaunchTeach").AddComponent<SceneLaunchTeach>();
    }

    private static void AddCamera()
    {
        Make("Main Camera").AddComponent<Camera>();
    }

    // Two tiles, each a screen wide and twice its height, that loop while the game plays.
    private static void AddBackground()
    {
        var background = Make("Background").AddComponent<Background>();
        var tiles = new GameObject[2];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = Make("BackgroundTile" + (i + 1), background.transform);
            AddSprite(tiles[i], "background", MUtils.GetScreenWidthOfWorld(), 20);
            tiles[i].AddComponent<SingleBackground>();
            tiles[i].AddComponent<FitScreenWidthSprite>();
        }
        background.BackgroundGameObject1 = tiles[0];
        background.BackgroundGameObject2 = tiles[1];
    }

    private static Roadblock AddRoadblockParts(GameObject block)
    {
        block.tag = "Roadblock";
        AddSprite(block, "block-a", 1, 1);
        // FrameLoop's trigger check takes the collider's size from the object's SpriteRenderer, so
        // every object given a collider here gets its sprite first.
        block.AddComponent<Collider2D>();
        var roadblock = block.AddComponent<Roadblock>();
        roadblock.Roadblocks = new[] { new Sprite("block-a", 1, 1), new Sprite("block-b", 1, 1) };
        return roadblock;
    }

    // The eggs in lanes 1 and 2 and the finger buttons that move them.
    private static void AddPlayer()
    {
        foreach (var (side, lane) in new[] { ("Left", 1), ("Right", 2) })
        {
            // LeftStone stands in lane 1 and RightStone in lane 2, both at StoneY; the shield is a
            // child made at the egg's own position.
            var stone = Make(side + "Stone", null, Lane(lane), StoneY);
            AddSprite(stone, "egg-1", 0.6f, 0.8f);
            stone.AddComponent<CircleCollider2D>();
            var egg = stone.AddComponent<Stone>();
            egg.mStones = new[] { new Sprite("egg-1", 0.6f, 0.8f), new Sprite("egg-2", 0.6f, 0.8f) };
            egg.mBrokenStone = new Sprite("egg-broken", 0.6f, 0.8f);
            var shield = Make(side + "Shield", stone.transform, Lane(lane), StoneY);
            AddSprite(shield, "shield", 1, 1);
            egg.shielding = shield.transform;
        }
        foreach (var (side, x) in new[] { ("Left", Lane(0)), ("Right", Lane(3)) })
        {
            var button = Make(side + "FingerButton", null, x, -4.3f);
            button.AddComponent<Button>();
            var finger = button.AddComponent<FingerButton>();
            finger.FingerPlaying = new Sprite("finger-playing", 1, 1);
            finger.FingerGameOver = new Sprite("finger-game-over", 1, 1);
            // The child Image starts with the game-over finger sprite, the same Sprite object the
            // FingerButton holds.
            Make("Image", button.transform, x, -4.3f).AddComponent<Image>().sprite = finger.FingerGameOver;
        }
    }

    // The x of lane 0 to 3 across the camera's width.
    private static float Lane(int lane) => MUtils.GetScreenWidthOfWorld() * (lane * 2 - 3) / 8;

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        // Position is set before the parent, so x and y are world coordinates; with the defaults
        // an object starts at the origin with no parent.
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    private static void AddSprite(GameObject gameObject, string spriteName, float width, float height)
    {
        gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(spriteName, width, height);
    }

    private static Button AddButton(string name, Transform parent, out Text label)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // The label is a child named after the button plus Text, such as AgainGameText.
        label = Make(name + "Text", button.transform).AddComponent<Text>();
        return button;
    }
}
