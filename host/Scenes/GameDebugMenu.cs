using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The Game scene's debug menu: an open button, and the DebugUIController panel (hidden by its own Awake) with a slider
// and a text per setting, a button per skin, a clear-data button and a close button.
public static class GameDebugMenu
{
    static readonly string[] skins = { "Normal", "Ninja", "Zombie", "SuperHero", "Santa" };

    public static void Build(GameController game)
    {
        GameObject root = Obj("DebugMenu");
        GameObject panel = Obj("DebugUI", root);
        Add<RectTransform>(panel);
        DebugUIController menu = Add<DebugUIController>(panel);
        menu.gameModel = game;
        menu.wokRabbitAnimProps = game.wokRabbit.wokJumper.animationProps;
        menu.wokRabbitCamera = Engine.Find("Camera").GetComponent<WokRabbitCamera>();
        Button(root, "OpenButton", menu.Open);
        Button(panel, "CloseButton", menu.Close);

        // Each slider starts at its minimum: the menu's Start sets it to the game's value on the first Open.
        menu.speedSlider = Slider(panel, "SpeedSlider", 20f, 60f, 20f);
        menu.speedText = Label(panel, "SpeedText");
        menu.speedSlider.onValueChanged.AddListener(v => menu.SetSpeed());
        menu.speedTimeSlider = Slider(panel, "SpeedTimeSlider", 10f, 120f, 10f);
        menu.speedTimeText = Label(panel, "SpeedTimeText");
        menu.speedTimeSlider.onValueChanged.AddListener(v => menu.SetSpeedTime());
        menu.difficultyDurationSlider = Slider(panel, "DifficultyDurationSlider", 30f, 600f, 30f);
        menu.difficultyDurationText = Label(panel, "DifficultyDurationText");
        menu.difficultyDurationSlider.onValueChanged.AddListener(v => menu.SetDifficultyDuration());
        menu.cameraZoomSlider = Slider(panel, "CameraZoomSlider", 0f, 1f, 0f);
        menu.cameraZoomText = Label(panel, "CameraZoomText");
        menu.cameraZoomSlider.onValueChanged.AddListener(v => menu.SetCameraZoom());
        menu.cameraHeightSlider = Slider(panel, "CameraHeightSlider", 0f, 1f, 0f);
        menu.cameraHeightText = Label(panel, "CameraHeightText");
        menu.cameraHeightSlider.onValueChanged.AddListener(v => menu.SetCameraHeightOffset());
        menu.cameraEdgeOfScreenSlider = Slider(panel, "CameraEdgeOfScreenSlider", 0f, 1f, 0f);
        menu.cameraEdgeOfScreenText = Label(panel, "CameraEdgeOfScreenText");
        menu.cameraEdgeOfScreenSlider.onValueChanged.AddListener(v => menu.SetCameraDistanceFromEdge());

        foreach (string skin in skins)
        {
            Button(panel, skin + "Button", () => menu.OnSkinButtonClick(skin));
        }
        Button(panel, "ClearDataButton", menu.OnClearDataButtonClick);
    }
}
