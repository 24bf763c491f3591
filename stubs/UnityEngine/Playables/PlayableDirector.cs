// Stand-in for the Unity engine: UnityEngine.Playables (the game only names the namespace; no timelines are played).
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
