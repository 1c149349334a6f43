/*
 * Carries the export record PointLoadInput fills with node ID and vector.
 */
using UnityEngine;

public class PLoadProperties : MonoBehaviour
{
    public JSON_Export.Export_PLoadProperties expProps = new JSON_Export.Export_PLoadProperties();
}
