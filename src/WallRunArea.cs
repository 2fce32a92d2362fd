/*
 * Holds only a track index, which defaults to -1.
 */
using UnityEngine;

internal class WallRunArea
{
	public int track = -1;
}
