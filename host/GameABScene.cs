// Part of the host, the stand-in for the Unity editor's GameAB scene (AB1): the TC1 table of
// Game90Scene with the game component GameAB.
using UnityEngine;

public static class GameABScene
{
    public static void Build()
    {
        Game90Scene.BuildTable<GameAB>("GameABCanvas", "GameAB");
    }
}
