/*
 * Orbits this object around a target, which defaults to itself, about rotateVector at speed
 * degrees per second, and can optionally slow the speed down until it stops.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
	public Transform target;
	public Vector3 rotateVector = Vector3.up;

	public float speed = 25.0f;
	public float maxSpeed = 9999;
	public ControlsType cType;

	public bool slowDown;
	public float slowDownSpeed = 100;

	public bool play;

	private void Start()
	{
		if (!target)
		{
			target = transform;
		}
	 
		if (cType == ControlsType.Manual)
		{
			// Manual rotators start still and turn only after Play is called.
			speed = 0f;
		}
	}
	 
	private void Update()
	{
		Rotate();
	}

	private void Rotate()
	{
		if (cType == ControlsType.Auto || play)
		{
			transform.RotateAround(target.position, rotateVector, speed * Time.deltaTime);
		}
		
		if (slowDown && speed > 0)
		{
			// The slowdown also runs while not playing; e.g. speed 100 with slowDownSpeed 100
			// reaches zero after one second.
			speed -= slowDownSpeed * Time.deltaTime;
			if (speed <= 0)
			{
				speed = 0;
				Stop();
			}
		}
	}

	public void Play()
	{
		play = true;
	}

	public void Play(float newSpeed)
	{
		play = true;
		// Boosts add up and are capped at maxSpeed.
		speed += newSpeed;
		if(speed > maxSpeed)
		{
			speed = maxSpeed;
		}
	}

	public void Stop()
	{
		play = false;
		speed = 0;
	}

	public void SetMaxSpeed(float newMaxSpeed)
	{
		maxSpeed = newMaxSpeed;
	}

	public float GetSpeed()
	{
		return speed;
	}
}
