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
    WokRabbitFace face;
    bool verticalJetEnabled;

    public bool VerticalJetEnabled
    {
        get { return verticalJetEnabled; }
        set
        {
            verticalJetEnabled = value;
            skeletonAnimation.state.SetAnimation(2, value ? "JetOn" : "JetOff", true);
        }
    }

    public WokRabbitSkin Skin
    {
        get { return skin; }
        set
        {
            skin = value;
            SetHairAndHat();
        }
    }

    public WokRabbitFace Face
    {
        get { return face; }
        set
        {
            face = value;
            skeletonAnimation.state.SetAnimation(1, "Face" + value, true);
        }
    }

    public void SetHairAndHat()
    {
        skeletonAnimation.state.SetAnimation(3, "HairAndHat" + skin, true);
    }
}
