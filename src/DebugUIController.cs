/*
 * Debug menu for tuning the rabbit's speed, difficulty duration, camera framing and skin at
 * runtime, and for wiping saved data. Awake hides the menu. Open shows it and sets game time to
 * zero, and Close hides it and sets time back to 1. When the object is first enabled, Start copies
 * the current model and camera values into the sliders. After that, each Set method writes one
 * slider's value back to its target and refreshes the matching label.
 */
using UnityEngine;
using UnityEngine.UI;


public class DebugUIController : MonoBehaviour {

  /// <summary>
  /// Holds the rabbit and items settings that the speed and difficulty sliders read and write.
  /// </summary>
  public GameController gameModel;
  public WokRabbitAnimationProps wokRabbitAnimProps;

  // Speed Slider
  public Slider speedSlider;
  public Text speedText;

  // Speed Time Slider
  public Slider speedTimeSlider;
  public Text speedTimeText;

  // Difficulty Duration Slider
  public Slider difficultyDurationSlider;
  public Text difficultyDurationText;

  // Camera
  public WokRabbitCamera wokRabbitCamera;

  // Camera Zoom Slider
  public Slider cameraZoomSlider;
  public Text cameraZoomText;

  // Camera Y 
  public Slider cameraHeightSlider;
  public Text cameraHeightText;

  // Camera Edge Of Screen Slider
  public Slider cameraEdgeOfScreenSlider;
  public Text cameraEdgeOfScreenText;

  // ---------------------------------------------------------------------------

  private void Awake() {
    
    // Hide debug menu
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Unity runs Start only once the object is first active, and Awake deactivates it, so this runs
  /// on the first Open and picks up the values in effect at that moment.
  /// </summary>
  private void Start() {

    // Init Speed Slider
    speedSlider.value = gameModel.wokRabbit.maxSpeed;

    // Init Speed Time Slider
    speedTimeSlider.value = gameModel.wokRabbit.maxSpeedTime;

    // Init Difficulty Duration Slider
    difficultyDurationSlider.value = gameModel.itemsModel.difficultyDuration;

    // Init Camera Zoom
    cameraZoomSlider.value = wokRabbitCamera.CameraZoom;

    // Init Camera Offset Y
    cameraHeightSlider.value = wokRabbitCamera.VerticalOffset;

    // Init Camera Distance From Edge
    cameraEdgeOfScreenSlider.value = wokRabbitCamera.DistanceFromEdge;
  }

  public void Open() {

    // Strench to all screen
    RectTransform rt = GetComponent<RectTransform>();
    // Zeroing both offsets pins the rect's edges to its anchors, so it covers the anchored area.
    Vector2 v = Vector2.zero;

    GetComponent<RectTransform>().offsetMin = v;
    rt.offsetMax = v;

    gameObject.SetActive(true);

    // Pause game
    Time.timeScale = 0;
  }

  /// <summary>
  /// Sets timeScale to 1 whatever it was before Open was called.
  /// </summary>
  public void Close() {

   // Close Debug Menu
    gameObject.SetActive(false);

    // Resume game
    Time.timeScale = 1;
  }

  public void OnSkinButtonClick(string skin) {

    // Matching is exact and case-sensitive, and any other string leaves the current skin
    // unchanged.
    if(skin == "Normal") {
      wokRabbitAnimProps.Skin = WokRabbitSkin.Normal;
    } else if(skin == "Ninja") {
      wokRabbitAnimProps.Skin = WokRabbitSkin.Ninja;
    } else if(skin == "Zombie") {
      wokRabbitAnimProps.Skin = WokRabbitSkin.Zombie;
    } else if(skin == "SuperHero") {
      wokRabbitAnimProps.Skin = WokRabbitSkin.SuperHero;
    } else if(skin == "Santa") {
      wokRabbitAnimProps.Skin = WokRabbitSkin.Santa;
    }
  }

  public void OnClearDataButtonClick() {

    // FindObjectsOfType returns only active objects, so PersistentData on inactive objects is not
    // cleared.
    PersistentData[] persistentDatas = FindObjectsOfType<PersistentData>();

    for(int i = 0; i < persistentDatas.Length; i++) {
      persistentDatas[i].ClearData();
    }
  }

  public void SetSpeed() {
    gameModel.wokRabbit.maxSpeed = speedSlider.value;
    // N2 gives two decimals with culture group separators, for example 1234.567 shows as 1,234.57
    // under en-US.
    speedText.text = string.Format("MaxSpeed:{0}", speedSlider.value.ToString("N2"));
  }

  public void SetSpeedTime() {
    gameModel.wokRabbit.maxSpeedTime = speedTimeSlider.value;
    speedTimeText.text = string.Format("MaxSpeedTime:{0}", speedTimeSlider.value.ToString("N2"));
  }

  public void SetDifficultyDuration() {
    gameModel.itemsModel.difficultyDuration = difficultyDurationSlider.value;
    difficultyDurationText.text = string.Format("Difficulty Duration:{0}", difficultyDurationSlider.value.ToString("N2"));
  }

  public void SetCameraZoom() {
    wokRabbitCamera.CameraZoom = cameraZoomSlider.value;
    // Reapplies the camera transform straight after the value changes, as the other two camera
    // setters also do.
    wokRabbitCamera.UpdateTransformNoSmoothing();
    cameraZoomText.text = string.Format("Camera Zoom:{0}", cameraZoomSlider.value.ToString("N2"));
  }

  public void SetCameraHeightOffset() {
    wokRabbitCamera.VerticalOffset = cameraHeightSlider.value;
    wokRabbitCamera.UpdateTransformNoSmoothing();
    cameraHeightText.text = string.Format("Offset Height:{0}", cameraHeightSlider.value.ToString("N2"));
  }

  public void SetCameraDistanceFromEdge() {
    wokRabbitCamera.DistanceFromEdge = cameraEdgeOfScreenSlider.value;
    wokRabbitCamera.UpdateTransformNoSmoothing();
    cameraEdgeOfScreenText.text = string.Format("Distance From Edge:{0}", cameraEdgeOfScreenSlider.value.ToString("N2"));
  }
}
