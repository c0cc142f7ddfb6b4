/*
 * Holds one wave's shot chance and shot time window as a serializable class, so Unity shows and
 * saves these fields in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Shooting
{
	//对于此波的飞船将拍摄1次射击的概率
	[Tooltip("probability with which the ship of this wave will make a shot")]
	[Range (0f,100f)]
	public int shotChance;

	// 敌方舰船从飞行开始起就在尽量远的距离上拍摄的开始和结束时间
	// 如果敌方舰船能发射炮弹的话
	[Tooltip("min and max time from the beginning of the path when the enemy can make a shot")]
	public float shotTimeMin;
	[Tooltip("min and max time from the beginning of the path when the enemy can make a shot")]
	public float shotTimeMax;
}
