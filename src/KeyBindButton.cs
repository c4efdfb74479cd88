/*
 * Ties an input reference and key name to a UI button, its label and a wait-for-key flag.
 */
using UnityEngine.UI;

[System.Serializable]
public class KeyBindButton
{
    public string _inputReference;
    public string _keyBind;
    public Button _button;
    public Text _buttonLabel;
    public bool waitForKeyPress;
    public bool _isRebindable;
    public string _defaultKeyBind;

    public void Reset_BindKey()
    {
        _keyBind = _defaultKeyBind;
        _buttonLabel.text = _keyBind;
    }
}
