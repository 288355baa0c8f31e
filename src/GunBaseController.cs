using UnityEngine;

/// <summary>
/// Base of the gun controllers.
/// </summary>
public class GunBaseController : MonoBehaviour
{
}
