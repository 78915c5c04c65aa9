/*
 * Marker property attribute that carries no data and only tags serialized fields.
 */
using UnityEngine;

public class FPD_LayersAttribute : PropertyAttribute
{
    public FPD_LayersAttribute()
    {
    }
}
