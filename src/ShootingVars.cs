using System;
using UnityEngine;

[Serializable]
public class ShootingVars
{
	//---State Transition Timing
	public float shootLoadingTime_ = 0.3f;
	/// <summary>
	/// These times are in seconds for each charge state.
	/// </summary>
	public float shootChargingTime_ = 0.5f;
	public float shootPerfectTime_ =  0.25f;
	public float shootGoodTime_ = 1.0f;
	public float shootOverchargeTime_ = 1.0f;
	
	//---Power Release acuracy
	public float shootChargingAccMin_;
	/// <summary>
	/// Release accuracy goes from 0 at the start of charging to 0.7 at full charge.
	/// </summary>
	public float shootChargingAccMax_ = 0.7f;
	
	//---Shooting Force
	public float shootChargingForceMin_ = 200;
	public float shootChargingForceMax_ = 1800;
	
	//---Perfect Vars
	public float shootPerfectAcc_ = 1.0f;
	/// <summary>
	/// A perfect release is stronger than any normal charge, 2800 compared with at most 1800.
	/// </summary>
	public float shootPerfectForce_ = 2800;
	public int shootPerfectDamage_ = 2;
	
	//---Good
	public int shootGoodDamage_ = 1;

	//---Overcharge
	public float shootOverchargeAccMax_ = 0.9f; //This should be less than 1 because perfect accuracy is 1
	/// <summary>
	/// Overcharged shots stay below the accuracy of a perfect shot, which is 1.
	/// </summary>
	public float shootOverchargeAccMin_ = 0.3f;
	public float shootOverchargeOffsetMin_;
	public float shootOverchargeOffsetMax_ = 0.25f;
	
	//---Homing
	public float maxHomingForceAngle_ = 45;
}
