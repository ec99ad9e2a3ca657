// Stand-in for the iOS app-rating plugin's AppraterScript (global namespace): no rating popup is shown.
public partial class AppraterScript
{
    public static void ShowRaterPopup()
    {
    }
}
