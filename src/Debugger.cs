/*
 * Log ignores its text, so calls to it have no effect.
 */
using UnityEngine;

public class Debugger {

    public static void Log(string text)
    {
        
    }
}
