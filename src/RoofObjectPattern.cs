using UnityEngine;

/// <summary>
/// A roof pattern that uses ObjectPattern's pooling unchanged.
/// </summary>
public class RoofObjectPattern : ObjectPattern
{
}
