/*
 * Holds an SDK version constant and delegates that start initialization and report success with a
 * message.
 */
using UnityEngine;

public abstract class PangleBase
{
    public const string PangleSdkVersion = "3.7.0.0";

    protected PangleBase()
    {
    }

    public delegate void InitializeSDK(PangleInitializeCallBack callback);

    public delegate void PangleInitializeCallBack(bool success, string message);
}
