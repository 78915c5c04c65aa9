/*
 * Property attribute carrying a label width, given as an int and stored as a float.
 */
using UnityEngine;

public class FPD_WidthAttribute : PropertyAttribute
{
    public float LabelWidth;

    public FPD_WidthAttribute(int labelWidth)
    {
        LabelWidth = labelWidth;
    }
}
