/*
 * Points a hand at the mouse cursor. In FixedUpdate it sets a Z rotation from the angle to the
 * cursor's world position. In Update, when the cursor is left of the hand on screen, it mirrors
 * the starting local X offset and flips the Y scale.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    private Vector2 initialLocalPosition;
    void Start()
    {
        // The starting offset is captured once, so mirroring always flips between the two original
        // positions.
        initialLocalPosition = transform.localPosition;
    }
    private void AdjustWeaponFacingDirection()
    {
        Vector2 mousePosition = Input.mousePosition;
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(transform.position);

        if (mousePosition.x < screenPoint.x)
        {
            transform.localPosition=new Vector2(-initialLocalPosition.x,initialLocalPosition.y); 
            // A negative Y scale keeps the sprite upright once the rotation points into the left
            // half.
            transform.localScale = new Vector2(1, -1);
        }
        else
        {
            transform.localPosition = initialLocalPosition;
            transform.localScale = new Vector2(1, 1);
        }
    }
	private void Update()
	{
        AdjustWeaponFacingDirection();
    }

	private void FixedUpdate()
	{

        Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        direction.Normalize();

        // Atan2 gives the angle in degrees measured from +X, for example 90 for a cursor straight
        // above.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
