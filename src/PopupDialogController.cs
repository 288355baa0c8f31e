/*
 * Shows a message dialog and reports the choice to a listener by message. Create instantiates the
 * cached PopupDialog prefab under the scene's UIRoot and stores the listener and method names. It
 * fills in the texts and shows Cancel only for MB_OKCancle. OK, Cancel and the back key all end in
 * Close, which destroys the dialog and sends the chosen method name to the listener.
 */
using UnityEngine;

/// <summary>
/// A message dialog with OK (and Cancel); each closes it and calls the listener's method for it.
/// </summary>
public class PopupDialogController : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel messageLabel;
    public UIButton okButton;
    public UIButton cancelButton;

    private GameObject listener;
    private string okFunc;
    private string cancelFunc;
    private bool backKeyClose;

    public static PopupDialogController Create(string title, string msg, PopupType type, GameObject listener = null,
        string okFunc = "", string cancelFunc = "", string okText = "", bool backKeyClose = true, string cancelText = "")
    {
        GameObject prefab = Common.ResourceLoad("Prefabs/UI/PopupDialog", FileType.prefab, true) as GameObject;
        // FindObjectOfType needs a UIRoot in the scene; the Scenes builders add one.
        PopupDialogController dialog = NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, prefab).GetComponent<PopupDialogController>();

        dialog.listener = listener;
        dialog.okFunc = okFunc;
        dialog.cancelFunc = cancelFunc;
        dialog.backKeyClose = backKeyClose;

        dialog.titleLabel.text = title;
        dialog.messageLabel.text = msg;
        dialog.cancelButton.gameObject.SetActive(type == PopupType.MB_OKCancle);
        // An empty text keeps the prefab's own "OK" or "Cancel".
        if (okText != "")
            dialog.okButton.GetComponentInChildren<UILabel>().text = okText;
        if (cancelText != "")
            dialog.cancelButton.GetComponentInChildren<UILabel>().text = cancelText;

        return dialog;
    }

    public void OnOK()
    {
        Close(okFunc);
    }

    public void OnCancel()
    {
        Close(cancelFunc);
    }

    public void AndroidBackKey()
    {
        // With backKeyClose false, the back key does nothing. Otherwise it acts as Cancel and
        // sends cancelFunc, even on an MB_OK dialog.
        if (backKeyClose)
            OnCancel();
    }

    private void Close(string func)
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the fields are still readable here. An
        // empty method name or a null listener sends nothing, and DontRequireReceiver makes a
        // missing method no error.
        if (listener != null && func != "")
            listener.SendMessage(func, SendMessageOptions.DontRequireReceiver);
    }
}
