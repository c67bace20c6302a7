using UnityEngine;

/// <summary>
/// The upgrade shop: refreshes every shop button's cost, damage, colours and state at once.
/// </summary>
public class UpgradeMenu : MonoBehaviour
{
    public static UpgradeMenu instance;

    public MenuButton[] menuButtons;

    void Awake()
    {
        instance = this;
    }

    public void CalculateAllButtonsProperties()
    {
        foreach (MenuButton button in menuButtons)
        {
            button.CheckButtonProperties();
        }
    }
}
