/*
 * Shows a short self-hiding notice: it plays an error sound, sets the text, sizes its frame to the
 * text, and hides itself 1.5 s after the latest call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonNotice : MonoBehaviour
{
    [SerializeField] private Text notiString_;
    [SerializeField] private RectTransform notiRect_;

    public void NoticeOption(string _value)
    {
        SoundManager.s_Inst.PlayEffect(Camera.main.transform.localPosition, "Sounds/Error");
        gameObject.SetActive(true);
        notiString_.text = _value;
        // The pending hide is cancelled before a new one is scheduled, so a quick second notice
        // stays up a full 1.5 s instead of closing early.
        CancelInvoke("DisableNotice");
        Invoke("DisableNotice", 1.5f);

        // The width is read after the text is set, so preferredWidth matches the new message. The
        // extra 75 is fixed padding and the height is fixed at 100.
        notiRect_.sizeDelta = new Vector2(75.0f + notiString_.preferredWidth, 100);
    }

    public void DisableNotice()
    {
        gameObject.SetActive(false);
    }
}
