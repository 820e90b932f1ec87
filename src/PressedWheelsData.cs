/*
 * Records, for each wheel, the symbol index the player pressed, with -1 marking a wheel not
 * pressed. A running count of pressed wheels is kept in step with the array by press, unPressWheel
 * and clean. Wheel numbers are array indices from 0 to numberOfWheels - 1.
 */
using UnityEngine;

public class PressedWheelsData 
{
    private int [] pressed;
    private int numberOfWheelsPressed = 0;
    public int numberOfWheels;
    public PressedWheelsData(int numberOfWheels)
    {
        this.numberOfWheels = numberOfWheels;
        pressed = new int[numberOfWheels];
        for (int i=0;i< numberOfWheels ; i++) pressed[i] = -1;
    }

    /// <summary>
    /// This writes into the target's own array, which must hold at least numberOfWheels entries, so
    /// the two objects do not share storage.
    /// </summary>
    public void copyTo(PressedWheelsData pressedWheelsData)
    {
        for (int i = 0; i < numberOfWheels; i++)
            pressedWheelsData.pressed[i] = pressed[i];
        pressedWheelsData.numberOfWheelsPressed = numberOfWheelsPressed;
    }

    public bool IsWheelPressed(int wheelNumber) 
    {
        if (pressed[wheelNumber] != -1) return true;
        return false;
    }
    public void clean() 
    {
        numberOfWheelsPressed = 0;
        for (int i=0;i< numberOfWheels ; i++) pressed[i] = -1;
    }

    public int getPreseedInWheel(int wheelNumber) 
    {
        return pressed[wheelNumber];
    }
    public void unPressWheel(int wheelNumber) 
    {
        if (pressed[wheelNumber] != -1) numberOfWheelsPressed--;
        pressed[wheelNumber] = -1;
    }
    /// <summary>
    /// Pressing a wheel that is already pressed only replaces its symbol and leaves the count
    /// unchanged.
    /// </summary>
    public void press(int wheelNumber, int symbolIndex) 
    {
        if (pressed[wheelNumber] == -1) numberOfWheelsPressed++;
        pressed[wheelNumber] = symbolIndex;
    }
    public int GetNumberOfWheelsPressed() 
    {
        return numberOfWheelsPressed;
    }
    public void Complete() 
    {
        // Unpressed wheels are filled with symbol index 1 through press, so the count stays right.
        // Example: three wheels holding [-1, 4, -1] with a count of 1 become [1, 4, 1] with a
        // count of 3.
        for (int i = 0; i < numberOfWheels; i++)
            if (pressed[i] == -1) press(i, 1);
    }
}
