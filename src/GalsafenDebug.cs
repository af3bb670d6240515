using UnityEngine;

/// <summary>
/// The maker's debug log; writes like Debug.Log.
/// </summary>
public static class GalsafenDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
