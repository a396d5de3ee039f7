// Plain stand-in for Unity's UI Text (not Unity), beside stubs/UnityEngine.cs.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
}
