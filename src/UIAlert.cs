/*
 * Shows text on two channels. An alert replaces the current one and is cleared showTime seconds
 * later unless a newer alert has come. System messages are queued and shown one at a time, each
 * for showTime seconds, by a single coroutine. A text that is not assigned is created as a child
 * object on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum AlertType
{
    Normal,
}

public class UIAlert : MonoBehaviour
{
    public Text txtAlert;
    public Text txtSystemMessage;
    public float showTime = 2f;

    private Queue<string> systemMessages = new Queue<string>();
    private bool isShowingSystemMessage;
    private int alertCount;

    public void ShowAlertMessage(string msg, AlertType type)
    {
        if (!txtAlert)
        {
            txtAlert = CreateText("Alert");
        }
        txtAlert.text = msg;
        // Example: alerts at 0 s and 1 s with showTime 2 get ids 1 and 2. At 2 s the first
        // coroutine sees 1 ≠ 2 and leaves the text, and the second clears it at 3 s.
        StartCoroutine(ClearAlert(++alertCount));
    }

    public void AddSystemMessage(string msg)
    {
        systemMessages.Enqueue(msg);
        // A message added while the loop runs is shown by that loop, so a second coroutine is
        // never started.
        if (isShowingSystemMessage)
        {
            return;
        }
        isShowingSystemMessage = true;
        if (!txtSystemMessage)
        {
            txtSystemMessage = CreateText("SystemMessage");
        }
        StartCoroutine(ShowSystemMessages());
    }

    private IEnumerator ClearAlert(int id)
    {
        yield return new WaitForSeconds(showTime);
        if (id == alertCount)
        {
            txtAlert.text = "";
        }
    }

    private IEnumerator ShowSystemMessages()
    {
        while (systemMessages.Count > 0)
        {
            txtSystemMessage.text = systemMessages.Dequeue();
            yield return new WaitForSeconds(showTime);
        }
        txtSystemMessage.text = "";
        isShowingSystemMessage = false;
    }

    private Text CreateText(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform);
        return go.AddComponent<Text>();
    }
}
