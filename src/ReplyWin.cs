/*
 * Window for replying to a mail. The Data setter stores the mail and flags it, and the next Update
 * passes it to CommitData. Send raises Send_new_mail on eventHandler with the mail's src_name, a
 * fixed title and the typed text, then hides the window.
 */
using UnityEngine;

public class ReplyWin : MonoBehaviour
{
    private UIInput mInput;
    private UIButton mSendBtn;
    private UIButton mCancelBtn;
    private UIButton mCloseBtn;

    public TypeEventHandler eventHandler;

    private bool mInvalidData = false;
    private object mData;

    private void Start()
    {
        mInput = UnityHelper.Get<UIInput>(transform, "Input");
        mSendBtn = UnityHelper.Get<UIButton>(transform, "SendBtn");
        mCancelBtn = UnityHelper.Get<UIButton>(transform, "CancelBtn");
        mCloseBtn = UnityHelper.Get<UIButton>(transform, "CloseBtn");

        EventDelegate.Add(mSendBtn.onClick, OnSend);
        EventDelegate.Add(mCancelBtn.onClick, OnCancel);
        EventDelegate.Add(mCloseBtn.onClick, OnClose);
    }

    private void Update()
    {
        // Runs CommitData at most once per Data assignment, on the next frame.
        if (mInvalidData)
        {
            mInvalidData = false;
            CommitData();
        }
    }

    private void CommitData()
    {
        if (mData != null)
        {
        }
    }

    public object Data
    {
        set
        {
            mData = value;
            mInvalidData = true;
        }
    }

    private void OnClose()
    {
        AudioManager.PlayButtonSound();
        Close();
    }

    private void OnSend()
    {
        AudioManager.PlayButtonSound();

        // Only null or empty text is rejected, so whitespace-only text is sent. Data must already
        // hold a MailInfoValue when Send is pressed.
        if (mInput.value == null || mInput.value == string.Empty)
        {
            Alert.Show("Please enter the content your reply.！！");
            return;
        }

        MailInfoValue mailValue = mData as MailInfoValue;

        ASObject body = new ASObject();
        body["name"] = mailValue.src_name;
        body["title"] = "Friend Message";
        body["content"] = mInput.value;
        eventHandler.Invoke("Send_new_mail", body);

        Close();
    }

    private void OnCancel()
    {
        AudioManager.PlayButtonSound();
        Close();
    }

    private void Close()
    {
        // Clearing the input keeps old text out of the next reply.
        gameObject.SetActive(false);
        mInput.value = string.Empty;
    }
}
