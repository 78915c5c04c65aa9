/*
 * Supplies the point NPCs aim at on the player, plus a ground reference transform.
 */
using UnityEngine;

public class PlayerTargetPosition : MonoBehaviour
{
    [SerializeField] private CharacterController character;
    [SerializeField] private Transform bulletTargetTransform;
    [SerializeField] Transform groundPosition;

    public Transform GetTarget()
    {
        if (character)
        {
            var height = character.height;
            // Places the target at four fifths of the controller height, e.g. 1.44 for a height of
            // 1.8.
            bulletTargetTransform.localPosition = new Vector3(0.0f, height - height/5.0f, 0.0f);
        }

        return bulletTargetTransform;
    }

    public Transform GroundPosition => groundPosition;
}
