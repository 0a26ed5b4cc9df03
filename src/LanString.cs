/// <summary>A text as the game data gives it.</summary>
public class LanString
{
    public string text;

    public static implicit operator LanString(string text)
    {
        return new LanString { text = text };
    }

    public static implicit operator string(LanString value)
    {
        return value.text;
    }
}
