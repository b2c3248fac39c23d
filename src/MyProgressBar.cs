/*
 * Shows a value from 0 to 1 by scaling the fore sprite's x. When a thumb is set, it also moves the
 * thumb to the same local x.
 */
using UnityEngine;

public class MyProgressBar : MonoBehaviour
{
    float Value;
    public SpriteRenderer back, fore, thumb;

    public float value
    {
        set
        {
            Value = value;

            // The value is clamped to the range 0 to 1, so 1.4 is stored as 1 and -0.2 as 0.
            if (Value > 1f)
            {
                Value = 1f;
            }
            else if (Value < 0f)
            {
                Value = 0f;
            }

            fore.transform.localScale = new Vector3(Value, 1f, 1f);

            if (thumb != null)
            {
                thumb.transform.localPosition = new Vector3(Value, 0f, 0f);
            }            
        }

        get { return Value; }
    }

}
