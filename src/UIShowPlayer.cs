/*
 * Spawns a firepower or shoot-speed upgrade effect from the pool and centres it on this object.
 * tempEffect holds only the latest one.
 */
using UnityEngine;
using RENLAVO;
public class UIShowPlayer : MonoBehaviour
{
	private Transform tempEffect;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void DisplayUpdateFireEffect()
	{
		tempEffect = GamePool.SpawnUpdateFirepowerEffect(this).transform;
		// SetParent keeps the world position, so localPosition is zeroed afterwards to centre the
		// effect.
		tempEffect.SetParent(transform);
		tempEffect.localPosition = Vector3.zero;
	}
	public void DisplayUpdateSpeedEffect()
	{
		tempEffect = GamePool.SpawnUpdateSSEffect(this).transform;
		tempEffect.SetParent(transform);
		tempEffect.localPosition = Vector3.zero;
	}
}
