/*
 * A component whose empty Start adds no behaviour.
 */
using UnityEngine;

public class ShaderFinder : MonoBehaviour 
{
	void Start ()
    {
	}
}
