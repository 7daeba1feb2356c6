using UnityEngine;

public class SuperHeroController : MonoBehaviour
{
	// Requests from GameManager, handled and cleared in Update.
	public bool flyModeOn, groundModeOn;
	public float flyHeight = 5;
	Rigidbody rb;

	void Start()
	{
		rb = GetComponent<Rigidbody>();
	}

	void Update()
	{
		// A pending ground request is handled before a fly request.
		if (groundModeOn)
		{
			groundModeOn = false;
			SetFlying(false, 0);
		}
		if (flyModeOn)
		{
			flyModeOn = false;
			SetFlying(true, flyHeight);
		}
	}

	void SetFlying(bool flying, float height)
	{
		transform.position = new Vector3(transform.position.x, height, transform.position.z);
		rb.velocity = Vector3.zero;
		rb.useGravity = !flying;
		GameManager.instance.FlyModeBtn.SetActive(!flying);
		GameManager.instance.GroundModeBtn.SetActive(flying);
	}
}
