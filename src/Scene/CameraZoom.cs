/*
 * Moves and turns its object from the pose it had when StartAnimation was called toward
 * targetTransform's current pose, easing in and out. StartAnimation records the start pose and
 * builds a curve over time. Update then samples that curve each frame and blends position and
 * rotation until the curve reaches 1. The target is read every frame, so a moving target is
 * followed.
 */
using UnityEngine;

[System.Serializable]
public class CameraZoom : MonoBehaviour
{
    public Transform targetTransform;
    public float speed;

    private AnimationCurve curve;
    private bool isRunning;
    private Vector3 startingPosition;
    private Quaternion startingRotation;

    void Start()
    {
        // Flag for Update function.
        isRunning = false;
    }

    public void StartAnimation()
    {
        // Setup the animation Curve
        float startTime = Time.time;
        // The curve's x axis is absolute game time, so speed acts as the duration in seconds: with
        // speed 2 started at time 10, Evaluate returns 0 at 10, 0.5 at 11 and 1 at 12.
        curve = AnimationCurve.EaseInOut(startTime, 0F, startTime + speed, 1F);

        // Start Animating
        isRunning = true;

        // Remember starting position from where to start the lerping
         startingPosition.Set(this.transform.position.x, this.transform.position.y, this.transform.position.z);
         startingRotation.Set(this.transform.rotation.x, this.transform.rotation.y,
                              this.transform.rotation.z, this.transform.rotation.w);
    }

    void Update()
    {
        if(isRunning)
        {
            // Evaluate where the "head" of the curve is right now.
            // This "head" also represents the running time of the
            // animation.
            // As the "head" travels along the X axis, the Y value value
            // will travel up or down.
            float pathValue =  curve.Evaluate(Time.time);

            // Lerp between starting and target position where pathValue
            // is the helper value.
            this.transform.position =  Vector3.Lerp(startingPosition,targetTransform.position,pathValue);
            this.transform.rotation = Quaternion.Slerp(startingRotation, targetTransform.rotation, pathValue);

            // If pathValue reaches 1 that means the "head" of the curve
            // is at its top so it means that the animation has finished
            // so we can clean up the flag.
            if (pathValue >= 1F)
            {
                isRunning = false;
            }
        }
    }
}
