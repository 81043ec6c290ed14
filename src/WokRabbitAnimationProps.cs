using UnityEngine;

// TODO: Spine appearance of the rabbit: skin, face, jet, hair and hat.
public class WokRabbitAnimationProps : MonoBehaviour
{
    public bool VerticalJetEnabled
    {
        set { }
    }

    public WokRabbitSkin Skin
    {
        set { }
    }

    public WokRabbitFace Face
    {
        set { }
    }

    public void SetHairAndHat()
    {
    }
}
