// Stand-in for the Unity engine, not the engine: the UI types the scripts name, and one type in
// each namespace that a script imports without using anything from it.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour { public float value; }
    public class Image : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
