/*
 * Empty internal class with no members or behaviour.
 */
using UnityEngine;

internal class EffectCollection
{
}
