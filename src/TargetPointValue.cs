/*
 * Inspector data for a target: damage type, score points and effect.
 */
using UnityEngine;
using System;

public class TargetPointValue : MonoBehaviour
{
    public DamageType damageType;
    public int scorePoint;

	public String effect;
}
