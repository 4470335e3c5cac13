// Part of the host: the info panel of a game scene (rules, pay slip, history, report).
using UnityEngine;

public static class InfoPanelScene
{
    public static GameObject Build(Transform parent)
    {
        return Ui.Obj("InfoPanel", parent);
    }
}
