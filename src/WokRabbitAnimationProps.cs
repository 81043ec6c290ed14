using Spine.Unity;
using UnityEngine;

/// <summary>
/// Spine appearance of the rabbit, each on its own track of the skeleton's animation state over the
/// body animation of track 0: the face (track 1), the vertical jets (track 2) and the skin's hair and
/// hat (track 3), which SetHairAndHat re-applies after the body animation changes.
/// </summary>
public class WokRabbitAnimationProps : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    WokRabbitSkin skin;

    public bool VerticalJetEnabled
    {
        set
        {
            skeletonAnimation.state.SetAnimation(2, value ? "JetOn" : "JetOff", true);
        }
    }

    public WokRabbitSkin Skin
    {
        set
        {
            skin = value;
            SetHairAndHat();
        }
    }

    public WokRabbitFace Face
    {
        set
        {
            skeletonAnimation.state.SetAnimation(1, "Face" + value, true);
        }
    }

    public void SetHairAndHat()
    {
        skeletonAnimation.state.SetAnimation(3, "HairAndHat" + skin, true);
    }
}
