// Part of the host: builds the game scene as Unity would load it.
using UnityEngine;

public static class GameJJScene
{
    public static void Build()
    {
    }
}
