/*
 * Binds the update screen's widgets and animates its progress bar from UpdateController state.
 * Start begins the update as if UpdateBtn were pressed, while Skip turns updating off and sets the
 * target to FAKE_MAX. Each frame maps real progress into the range 0.1 to 0.8 and moves the fill
 * toward the target by 0.02. GameStart is called once, when the fill reaches 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using System.Security.Cryptography;

public class UpdateView : BaseView
{
    public Button skipBtn;
    public Button updateBtn;
    public Image progress;
    public Text updateInfo;
    public UpdateController ctrl;

    public Text progressText;
    const float FAKE_MAX = 0.7f; // 本進度條從70％開始假裝

    public GameObject notificationGO;

    float prog;
    public void Awake()
    {
        skipBtn = Find<Button>("SkipBtn");
        updateBtn = Find<Button>("UpdateBtn");
        progress = Find<Image>("Progress/Fill");
        updateInfo = Find<Text>("Text");
        progressText = Find<Text>("ProgressText");
        // The notification dialog stays hidden until UpdateController moves it under PopCanvas for
        // a popup.
        notificationGO = Find("NotificationDlg");
        notificationGO.SetActive(false);

        skipBtn.onClick.AddListener(OnSkipClick);
        updateBtn.onClick.AddListener(OnUpdateClick);
    }

    public void SetData(UpdateController data)
    {
        ctrl = data;
    }

    public void OnSkipClick()
    {
        SetProgressRate(FAKE_MAX);
        UpdateController.enabled = false;
        ctrl.StartUpdate();
    }

    public void OnUpdateClick()
    {
        UpdateController.enabled = true;
        ctrl.StartUpdate();
    }

    public void SetProgressRate(float value)
    {
        prog = value;
    }

    // Use this for initialization
    void Start()
    {
        OnUpdateClick();
    }

    bool updated = true;

    void Update()
    {
        if (UpdateController.enabled && ctrl.updateStep < 1)
        {
            // Real progress is scaled into the range 0.1 to 0.8: halfway through the files gives
            // 0.45 and all files give 0.8. The rest of the bar comes from later SetProgressRate
            // calls.
            SetProgressRate(ctrl.Progress * FAKE_MAX + 0.1f);
        }
        // The fill only ever rises, at 0.02 per frame, so going from empty to full takes 50
        // frames. A lower target never moves the bar back.
        if (progress.fillAmount < prog)
        {
            progress.fillAmount += 0.02f;
            progressText.text = (progress.fillAmount * 100).ToString("F0") + "%";
        }
        // updated keeps GameStart to a single call, since the fill stays at 1 on every later
        // frame.
        if (progress.fillAmount >= 1 && updated)
        {
            ctrl.GameStart();
            updated = false;
        }
    }

    private static long UNIX_TIMESTAMP(DateTime dateTime)
    {
        DateTime epoch = System.DateTime.Parse("2016-06-30 00:00:00");
        return (dateTime.Ticks - epoch.Ticks) / TimeSpan.TicksPerSecond;
    }
}
