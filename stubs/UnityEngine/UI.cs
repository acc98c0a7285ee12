// Stand-in for the Unity engine: UI texts, input fields and outlines, which hold their values.

namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
    public Color color = Color.white;
}

public class InputField : Component
{
    public string text = "";
}

public class Outline : Component
{
    public Color effectColor;
}
