/*
 * Plain roof object that adds nothing to RoofObject's shared setup, restart and removal behavior.
 */
using UnityEngine;

public class Obstacle : RoofObject
{}
