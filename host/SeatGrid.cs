// Part of the host: stand-in for a seat table's grid layout with Unity's automatic navigation. The
// seats lie in rows of `columns` in the order the game makes them, and the arrow keys move to the
// neighbour in the grid. Unity finds these neighbours from the layout; here they are set as explicit
// navigation on each seat's button and stake field whenever the number of seats changes, since the
// games make their seats at run time.
using UnityEngine;
using UnityEngine.UI;

public class SeatGrid : MonoBehaviour
{
    public int columns = 10;
    int wired = -1;

    void Update()
    {
        int count = transform.childCount;
        if (count == wired)
        {
            return;
        }
        wired = count;

        for (int i = 0; i < count; i++)
        {
            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.Explicit;
            if (i % columns > 0)
            {
                navigation.selectOnLeft = Seat(i - 1);
            }
            if (i % columns < columns - 1 && i + 1 < count)
            {
                navigation.selectOnRight = Seat(i + 1);
            }
            if (i >= columns)
            {
                navigation.selectOnUp = Seat(i - columns);
            }
            if (i + columns < count)
            {
                navigation.selectOnDown = Seat(i + columns);
            }

            Transform seat = transform.GetChild(i);
            seat.GetComponent<Button>().navigation = navigation;
            foreach (InputField field in seat.GetComponentsInChildren<InputField>(true))
            {
                field.navigation = navigation;
            }
        }
    }

    Selectable Seat(int index)
    {
        return transform.GetChild(index).GetComponent<Button>();
    }
}
