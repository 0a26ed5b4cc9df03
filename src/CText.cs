using UnityEngine.UI;

/// <summary>The game's text component: the text it is set to is what it shows.</summary>
public class CText : Text
{
    public void SetText(string value)
    {
        text = value;
    }

    public void SetText(string value, bool localize)
    {
        text = value;
    }

    public void SetText(string format, params string[] args)
    {
        text = string.Format(format, args);
    }
}
