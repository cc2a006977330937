/*
 * Shows a notice popup and reports the user's choice through a callback. Awake finds the buttons
 * and texts by child name, records the confirm button's starting position and label, and wires the
 * click handlers. SetContent shows the two-button layout, while the exit and download layouts hide
 * the refuse button and centre and relabel the confirm button. Confirm reports true, and refuse or
 * close report false, each before hiding the view. The handlers call the callback directly, so
 * SetCallback must run before the popup can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfomationPopupView : BaseView
{
    private static string TITLE_TONGZHI = "通知";
    private Button _closeBtn;
    private Button _confirmBtn;
    private Button _refuseBtn;

    private Text _title;
    private Text _notificationContent;
    /// <summary>
    /// Captured once in Awake, before any layout moves or relabels the button, so NotificationForm
    /// can restore the original look.
    /// </summary>
    private Vector3 _confirmPos;
    private string _confirmLabel;

    /// <summary>
    /// Invoked with true by the confirm button and with false by the refuse and close buttons.
    /// </summary>
    private PopupCallbackFunc _callbackFunc;

    public delegate void PopupCallbackFunc(bool option);

    public void Awake()
    {
        _closeBtn = this.Find<Button>("Close");
        _confirmBtn = this.Find<Button>("Confirm");
        _refuseBtn = this.Find<Button>("Refuse");

        _title = Find<Text>("Title");
        _notificationContent = Find<Text>("Notification");
        // Awake runs before the show methods, so these are the button's original position and
        // label.
        _confirmPos = _confirmBtn.transform.localPosition;
        _confirmLabel = _confirmBtn.transform.Find("ConfirmText").gameObject.GetComponent<Text>().text;

        _confirmBtn.onClick.AddListener(OnConfirmClick);
        _refuseBtn.onClick.AddListener(onRefuseClick);
        // Close shares the refuse handler, so dismissing the popup reports false to the callback.
        _closeBtn.onClick.AddListener(onRefuseClick);
    }

    public void SetCallback(PopupCallbackFunc func)
    {
        _callbackFunc = func;
    }

    public void SetContent(string content)
    {
        NotificationForm(content);
    }

    /// <summary>
    /// Single-button layout: the refuse button is hidden and confirm is centred.
    /// </summary>
    public void SentContentExit(string content)
    {
        ExitForm(content);
    }

    public void SentContent2Download(string content)
    {
        GotoDownload(content);
    }

    private void NotificationForm(string content = "")
    {
        _confirmBtn.gameObject.SetActive(true);
        _refuseBtn.gameObject.SetActive(true);
        _title.text = TITLE_TONGZHI;
        // Puts back the confirm button's place and label that the exit and download layouts change.
        _confirmBtn.transform.localPosition = _confirmPos;
        _confirmBtn.transform.Find("ConfirmText").gameObject.GetComponent<Text>().text = _confirmLabel;
        _notificationContent.gameObject.SetActive(true);
        _notificationContent.text = content;
    }

    private void ExitForm(string content = "")
    {
        _confirmBtn.gameObject.SetActive(true);
        _refuseBtn.gameObject.SetActive(false);
        _title.text = TITLE_TONGZHI;
        // Only the confirm button is shown here, so it is moved to x = 0 to centre it; the
        // notification layout puts it back.
        var pos = _confirmBtn.transform.localPosition;
        _confirmBtn.transform.localPosition = new Vector3(0, pos.y, pos.z);

        // Needs a "ConfirmText" child with a Text component; NotificationForm puts its label back.
        _confirmBtn.transform.Find("ConfirmText").gameObject.GetComponent<Text>().text = "知道了";
        
        _notificationContent.gameObject.SetActive(true);
        _notificationContent.text = content;
    }

    private void GotoDownload(string content = "")
    {
        _confirmBtn.gameObject.SetActive(true);
        _refuseBtn.gameObject.SetActive(false);
        _title.text = TITLE_TONGZHI;
        // Same centring as the exit layout; the notification layout restores the saved position.
        var pos = _confirmBtn.transform.localPosition;
        _confirmBtn.transform.localPosition = new Vector3(0, pos.y, pos.z);

        _confirmBtn.transform.Find("ConfirmText").gameObject.GetComponent<Text>().text = "去下载";

        _notificationContent.gameObject.SetActive(true);
        _notificationContent.text = content;
    }

    private void OnConfirmClick()
    {
        // The callback runs before the view is hidden.
        _callbackFunc(true);
        Show(false);
    }
    private void onRefuseClick()
    {
        _callbackFunc(false);
        Show(false);
    }
    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {

    }
}
