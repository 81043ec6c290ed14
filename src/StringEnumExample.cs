/*
 * Exercises AStringEnum comparisons from an inspector button. It logs whether the two fields
 * compare equal and whether the second equals AStringEnum.Two. It then checks both the first field
 * and AStringEnum.One against One.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector(true)]
public class StringEnumExample : MonoBehaviour
{
    [Expandable(true)]
    [DisplayAsParent]
    public AStringEnum stringEnum1;
    [Expandable(true)]
    [DisplayAsParent]
    public AStringEnum stringEnum2;
    [Expandable(true)]
    [DisplayAsParent]
    public List<AStringEnum> stringEnums;

    [Inspect]
    private void TestStringEnum()
    {
        Debug.LogFormat("stringEnum1 == stringEnum2 = {0}", stringEnum1 == stringEnum2);
        Debug.LogFormat("StringEnumExample.Two == stringEnum2 = {0}", AStringEnum.Two == stringEnum2);
        TestStringEnum(stringEnum1);
        TestStringEnum(AStringEnum.One);
    }

    private void TestStringEnum(AStringEnum test)
    {
        // Logs only when the comparison matches; otherwise nothing is written.
        if(test == AStringEnum.One)
        {
            Debug.LogFormat("Correct! {0}", AStringEnum.One);
        }
    }
}
