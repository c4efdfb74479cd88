/*
 * The title, colour and description a UI element shows in its hover tooltip.
 */
using UnityEngine;

public class UI_Tooltip_Info : MonoBehaviour
{
    [Header("Tooltip Info")]
    public string _title;
    public string _color;
    public string _description;

    public void SetTitle(string _value)
    {
        _title = _value;
    }

    public void SetColor(string _value)
    {
        _color = _value;
    }

    public void SetDescription(string _value)
    {
        _description = _value;
    }
}
