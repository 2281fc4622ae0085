/*
 * Runs asynchronous steps strictly one after another: each action receives a callback, and only
 * when that callback runs is the action dequeued and the next one started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ActionQueue
{
    Queue<Action<Action>> actionQueue;
    public ActionQueue()
    {
        actionQueue = new Queue<Action<Action>>();
    }

    public void AddAction(Action<Action> action)
    {
        actionQueue.Enqueue(action);
        // Only an action added to an empty queue starts here; the others start from RunNext.
        if (actionQueue.Count == 1)
            actionQueue.Peek().Invoke(() => { RunNext(); });
    }

    private void RunNext()
    {
        if (actionQueue.Count <= 0)
            return;
        actionQueue.Dequeue();
        if (actionQueue.Count > 0)
            actionQueue.Peek().Invoke(() => { RunNext(); });
    }

    public void Reset()
    {
        actionQueue.Clear();
    }
}
