// Stand-in for UnityEngine.Animator: src only names the type (MecanimTest).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
