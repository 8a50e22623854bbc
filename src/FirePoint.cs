/*
 * Sets the "ShootFire" animator trigger on every frame that Fire1 is held.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour
{
	private Animator myAnimator;
	private void Start()
	{
		myAnimator = GetComponent<Animator>();
	}
	void Update()
	{
		if (Input.GetButton("Fire1"))
		{
			myAnimator.SetTrigger("ShootFire");
		}
	}
}
