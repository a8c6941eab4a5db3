/*
 * Unity component that sets up crash reporting on Awake and throws an exception whenever
 * CrashForMe is called.
 */
using System;
using UnityEngine;
using UnityEngine.CrashLog;

public class ThrowMeAnException : MonoBehaviour
{
    private void Awake()
    {
        CrashReporting.Init("YOUR_CRASH_REPORTING_PROJECT_ID", "1.0.0", "ZZ");
    }

    public ThrowMeAnException()
    {

    }

    public void CrashForMe()
    {
        // Nothing catches this, so every call ends in an exception for its caller.
        throw new Exception("Button press exception");
    }
}
