using UnityEngine;
using DG.Tweening;

public class FishRotateLoop : MonoBehaviour {
    /// <summary>
    /// The shown code never reads these fields; rotation is not driven from this class.
    /// </summary>
    public float targetAngle;
    public float time;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

    }
}
