/*
 * A floating text request: the value to show and its colour gradient.
 */
public struct TextDamageInfo
{
    public int _value;
    public FloatTextColor _floatTextColor;

    public TextDamageInfo(int _value, FloatTextColor _floatTextColor)
    {
        this._value = _value;
        this._floatTextColor = _floatTextColor;
    }
}
