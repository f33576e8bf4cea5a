using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BackStackManager : MonoBehaviour
{
    /// <summary>
    /// The stack is static, so entries outlive this component and scene loads.
    /// </summary>
    static Stack<Action> stack = new Stack<Action>();

    public static void Push (Action action)
    {
        stack.Push(action);
    }

    public static void Pop(Action action = null)
    {
        if (stack.Count > 0)
        {
            if (action != null)
            {
                // Removes the top entry only if it equals the given delegate; otherwise the stack
                // is unchanged.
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
                // Escape removes the newest action and runs it; with none left, the app quits.
                stack.Pop()();
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
