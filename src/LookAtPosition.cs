using UnityEngine;

/// <summary>
/// Rotates this object about Z so its drawn facing direction points at Target.
/// </summary>
public class LookAtPosition : MonoBehaviour {
    public Transform Target;
    /// <summary>
    /// Each value is the angle in degrees that is subtracted from the direction to the target.
    /// </summary>
    public enum FacingDirection
    {
        UP = 90,
        DOWN = 270,
        LEFT = 180,
        RIGHT = 0
    }

    public bool IsStartedLooking;
    public FacingDirection faceing;

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        // Target must be set once looking starts.
        if (IsStartedLooking)
            LookAt2D(Target, faceing);
    }

    /// <summary>
    /// Returns the rotation that turns an object at a starting point towards a target point
    /// </summary>
    /// <param name="startingPosition">Origin</param>
    /// <param name="targetPosition">The target we want to look at</param>
    /// <param name="facing">The direction our sprite is facing</param>
    public static Quaternion FaceObject(Vector2 startingPosition, Vector2 targetPosition, FacingDirection facing)
    {
        Vector2 delta = targetPosition - startingPosition;
        float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        // With LEFT (180) and a target straight to the right, the angle is 0 - 180 = -180, which
        // turns a sprite drawn facing left to face right.
        angle -= (int)facing;

        return Quaternion.AngleAxis(angle, Vector3.forward);
    }

    void LookAt2D(Transform theTarget, FacingDirection facing)
    {
        // Get the object's position in relation to the target.
        Vector3 targetDelta = theTarget.position - transform.position;
        // This will generate the angle needed to look at the target, given the direction the object is facing.
        float angle = Mathf.Atan2(targetDelta.y, targetDelta.x) * Mathf.Rad2Deg;
        // When the positions coincide, Atan2 returns 0, so the angle is just minus the facing
        // value.
        angle -= (int)facing;
        // Create a new rotation based on the angle.
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Apply the rotation.
        transform.rotation = rotation;
    }
}
