/*
 * Keeps a static last-in-first-out stack of back callbacks. Escape pops and runs the newest
 * callback, or quits the application when the stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BackStackManager : MonoBehaviour
{
    /// <summary>
    /// The stack is static; Awake empties it, so a scene loaded again starts with no entries.
    /// </summary>
    static Stack<Action> stack = new Stack<Action>();

    void Awake()
    {
        stack.Clear();
    }

    public static void Push (Action action)
    {
        stack.Push(action);
    }

    public static void Pop(Action action = null)
    {
        if (stack.Count > 0)
        {
            // Only the top entry is compared, so an action buried under later pushes stays where
            // it is.
            if (action != null)
            {
                if (stack.Peek() == action)
                {
                    stack.Pop();
                }
            }
            else
            {
                stack.Pop();
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (stack.Count > 0)
            {
                // The entry leaves the stack before it runs, so the callback can push a new entry
                // of its own.
                stack.Pop()();
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
