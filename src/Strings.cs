/// <summary>
/// Holds static prompt texts for the player; each \n starts a new line.
/// </summary>
public class Strings
{
    public Strings()
    {
    }

    public static string PRESS_THE_SPIN_BUTTON = "Press The\n\nspin Button";
    public static string MARK_THE_WIN_LINE = "Mark the\nwin line";
    public static string DID_YOU_SPOT_THE_3_SEVENS = "Did you spot the\n\n3 Sevens?";
}
