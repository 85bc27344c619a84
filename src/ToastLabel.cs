/*
 * A floating toast label that rises, pops in, fades out and destroys itself. Init sets the text,
 * the colour and an anchor: either an object it follows or the screen centre through the UI
 * camera. Update runs three eased curves measured from startTime. Position moves over tweenTime,
 * scale grows over the first 20% and alpha fades over the last 20%. OnActionCompleted is an
 * alternative exit that refreshes GameScene's counters from the user data before destroying the
 * toast.
 */
using loader;
using UnityEngine;
using data;
using manager;
using constants;

public class ToastLabel : MonoBehaviour
{
    public UILabel label;
    GameScene gameScene;
    public UILabel longLabel;
    Camera mainCamera, uiCamera;
    Vector2 oldPos, newPos;
    public UIPanel panel;
    Transform fromObject;
    /// <summary>
    /// With the defaults, scaling lasts 0.4 s and fading runs from 1.6 s to 2 s after start.
    /// </summary>
    float startDelay, startTime, tweenTime = 2.0f, scaleTime = 0.2f, fadeTime = 0.8f;

    void Awake()
    {
        mainCamera = Camera.main;
        uiCamera = InputController.GetInstance().uiCamera;
        gameScene = mainCamera.GetComponent<GameScene>();
        panel = GetComponent<UIPanel>();

        // The timeline starts when the object wakes, not when Init is called.
        startTime = Time.time;
    }

    void Start()
    {
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        // While an anchor object exists, the toast follows it every frame.
        if (fromObject != null)
        {
            newPos = fromObject.position;
        }

        float normalizedCoef = Mathf.Clamp((Time.time - startTime) / tweenTime, 0f, 1f);
        normalizedCoef = CalculateCoef(normalizedCoef);
        // Rises 0.2 world units above the anchor over tweenTime.
        transform.position = Vector2.Lerp(newPos, newPos + Vector2.up * 0.2f, normalizedCoef);

        normalizedCoef = Mathf.Clamp((Time.time - startTime) / (tweenTime * scaleTime), 0f, 1f);
        normalizedCoef = CalculateCoef(normalizedCoef);
        transform.localScale = Vector3.one * normalizedCoef;

        // Fade example: it starts at 2 * 0.8 = 1.6 s and lasts 0.4 s, so at 1.8 s the linear 0.5
        // eases to 0.75, giving alpha 0.25.
        normalizedCoef = Mathf.Clamp((Time.time - (startTime + tweenTime * fadeTime)) / ((1f - fadeTime) * tweenTime), 0f, 1f);
        normalizedCoef = CalculateCoef(normalizedCoef);
        panel.alpha = 1f - normalizedCoef;

        oldPos = newPos;

        // Checked on the fade curve, so the toast is removed once fully transparent.
        if (normalizedCoef >= 1f)
        {
            OnToastComleted();
        }
    }

    public void Init(Transform fromObj, string toastStr, Color col, float delay)
    {
        label.text = toastStr;
        label.color = col;

        fromObject = fromObj;
        startDelay = delay;

        Vector2 fromPos;
        if (fromObject == null)
        {
            fromPos = uiCamera.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));
        }
        else
        {
            fromPos = fromObject.position;
        }

        transform.position = oldPos = newPos = fromPos;
    }
    
    public void OnActionCompleted() 
    {
        UserData userData = DataManager.GetInstanse().userData;
        int curLevel = userData.level;
        // Requires level to be at least 1 and the leveling table to have an entry at index level;
        // the previous and next thresholds bracket the current level.
        int nextLevelExp = userData.configData.leveling[userData.level];
        int prevLevelExp = userData.configData.leveling[userData.level - 1];

        gameScene.SetCoins(DataManager.GetInstanse().userData.coin);
        gameScene.setExp(userData.experience, nextLevelExp, prevLevelExp, curLevel);
        gameScene.SetFeathers(DataManager.GetInstanse().userData.feather);
        gameScene.SetFood(DataManager.GetInstanse().userData.food);
        gameScene.SetBone(DataManager.GetInstanse().userData.bone);
        
        Destroy(gameObject);
    }

    public void OnToastComleted() 
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Ease-out curve 1 - (x - 1)^2: 0 maps to 0, 0.5 to 0.75 and 1 to 1.
    /// </summary>
    public float CalculateCoef(float normalizedLinearCoef) {
        return 1f - Mathf.Pow(normalizedLinearCoef - 1f, 2);
    }
}
