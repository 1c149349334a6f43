/*
 * Carries the export record MomentInput fills with node ID and vector.
 */
using UnityEngine;

public class MomentProperties : MonoBehaviour
{
    public JSON_Export.Export_MomentProperties expProps = new JSON_Export.Export_MomentProperties();
}
