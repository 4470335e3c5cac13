// Part of the host: builds the game scene as Unity would load it.
using UnityEngine;

public static class GameS2WScene
{
    public static void Build()
    {
    }
}
