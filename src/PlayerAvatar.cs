/*
 * Inspector data for a selectable character: the resource path of its model, its unlock price, and
 * a set of gameplay modifiers and offsets. Every modifier defaults to zero, the path to a
 * character resource and the price to 1000.
 */
using UnityEngine;

public class PlayerAvatar : MonoBehaviour
{
	public string ResourcePath = "Character/CH_Hunny";
	public int PriceToUnlock = 1000;
	public float ExtraFloatability = 0;
	public int ExtraComboPerDashedObjects = 0;
	public float ExtraPiledriveRadius = 0;
	public float ThreeExtraComboPointPerMeters = 0;
	public int ExtraHitsBeforeLethalDangerTime = 0;
	public float RegeneratedEnergyPerSecond = 0;
	public float KeepPercentOfComboWhenHittingObjects = 0;
	public float PileDriveCostModifier = 0;
	public float AccelerationModifier = 0;
	public int FullEnergyPerMeters = 0;
	public PlayerAvataretards AvatarType = PlayerAvataretards.Hunny;
	public Vector3 KiteOffset = Vector3.zero;
	
	private void Awake(){
	}
}
