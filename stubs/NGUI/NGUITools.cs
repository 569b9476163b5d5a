// Stand-in for NGUI's NGUITools, outside code that can't be had here: only the member that the game calls.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
