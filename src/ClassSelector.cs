/*
 * Opens the class selector window, first storing the menu element it was opened from.
 */
using UnityEngine;

public class ClassSelector : MonoBehaviour
{
    [Header("Class Selector")]
    public MenuElement _classSelectorElement;
    public MenuElement _returnMenuElement;

    public void Open_ClassSelector(MenuElement _fromMenuElement)
    {
        _returnMenuElement = _fromMenuElement;
        _classSelectorElement.EnableElement(true);
    }
}
