// Part of the host: builds the game scene as Unity would load it.
using UnityEngine;

public static class Game90Scene
{
    public static void Build()
    {
    }
}
