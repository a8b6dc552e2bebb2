/*
 * Keeps an object slowly turning in random directions. It starts from a random orientation. Every
 * few seconds, at a random delay between the min and max, it picks a new random angular velocity.
 * It then blends from the current velocity to the new one over replaceTime, so the direction
 * changes smoothly. panTimer decides when to pick a target and replaceTimer drives the blend.
 */
using UnityEngine;

public class CameraPanner : MonoBehaviour
{

	[SerializeField] private float panSpeed = 3;
	[SerializeField] private float panAngleDelayMin = 1;
	[SerializeField] private float panAngleDelayMax = 4;
	[SerializeField] private float replaceTime = 2;

	Vector3 currentPanVector;
	Vector3 fromPanVector;
	Vector3 toPanVector;

	IxvenixTimer panTimer = new IxvenixTimer();
	IxvenixTimer replaceTimer = new IxvenixTimer();

	// Use this for initialization
	void Start() {
		RandomizeCameraRotation();
	}

	//---------------------------------------------
	// Api
	//
	//---------------------------------------------
	public void RandomizeCameraRotation()
	{
		// onUnitSphere components lie in [-1, 1], so scaling by 360 gives Euler angles in [-360,
		// 360].
		Vector3 startAngle = UnityEngine.Random.onUnitSphere * 360.0f;
		transform.rotation = Quaternion.Euler(startAngle.x, startAngle.y, startAngle.z);

		SetRandomTarget();
		ResetPanTimer();
	}

	void ResetPanTimer()
	{
		panTimer.StartTimerBySeconds(UnityEngine.Random.Range(panAngleDelayMin, panAngleDelayMax));
	}

	void SetRandomTarget()
	{
		// Blending from the current vector rather than the old target avoids a jump when a new
		// target arrives mid-blend.
		fromPanVector = currentPanVector;
		toPanVector   = UnityEngine.Random.insideUnitSphere;

		replaceTimer.StartTimerBySeconds(replaceTime);
	}

	// Update is called once per frame
	void Update() {
		panTimer.Update();

		if (panTimer.IsComplete)
		{
			SetRandomTarget();
			ResetPanTimer();
		}

		// The blend timer only advances while running; afterwards currentPanVector keeps the
		// target until the next SetRandomTarget.
		if (!replaceTimer.IsComplete)
		{
			replaceTimer.Update();

			if (!replaceTimer.IsComplete)
			{
				currentPanVector = Vector3.Lerp(fromPanVector, toPanVector, replaceTimer.PercentComplete());
			}
			else
			{
				// On the completing frame the vector snaps exactly to the target.
				currentPanVector = toPanVector;
			}
		}

		// Each component acts as degrees per second once scaled; for example, 0.5 with panSpeed 3
		// turns 1.5 degrees per second about that axis.
		transform.Rotate(currentPanVector * panSpeed * Time.deltaTime);
	}
}
