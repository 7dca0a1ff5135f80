using UnityEngine;

/// <summary>
/// Spins a button continuously around Z, or rocks it along a sine wave around a rest angle.
/// </summary>
public class AnimatedRotationButton : MonoBehaviour {
	
	private float phase = 0.0f;
	
	public float rotationOffset = 0.0f;
    public bool fullRotation = false;
	
	public float rotationAmmount = 10.0f;
	public float rotateSpeed = 0.1f;

	void Start () {
		
	}

	void Update () {
        if (fullRotation)
        {
            transform.Rotate(new Vector3(0, 0, -rotateSpeed));
        }
        else
        {

            // The phase is in radians, so with the default speed of 0.1 per frame one full rock takes
            // about 63 frames.
            float rotationAmount = Mathf.Sin(phase);

            transform.localRotation = Quaternion.Euler(0, 0, (rotationAmount * rotationAmmount) + rotationOffset);

            phase += rotateSpeed;
        }
	}
}
