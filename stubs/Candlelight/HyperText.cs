// Stand-in for Candlelight HyperText (Candlelight.UI): a Unity UI Text whose links are not used
// here, so it keeps its text as Text does.
namespace Candlelight.UI
{
    public class HyperText : UnityEngine.UI.Text
    {
    }
}
