using UnityEngine;
/// <summary>
/// Empty subclass; all gun behaviour comes from GunBaseController.
/// </summary>
public class ShotGunController : GunBaseController
{
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
