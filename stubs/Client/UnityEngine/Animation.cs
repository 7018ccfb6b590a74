// Stand-in for the Unity engine's legacy Animation component.
namespace UnityEngine {

public class Animation : Behaviour {}

}
