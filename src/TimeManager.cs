using UnityEngine;

public class TimeManager : MonoBehaviour
{
    [Header("Slow Motion Fields")]
    public float slowdownFactor = 0.05f; // TIME FACTOR -> TIME SCALE SET WHEN SLOW MOTION STARTS
    public float slowdownLength = 2f; // TIME LENGTH -> TIME SCALE TO BACK TO 1 -> INCREASE IN 2 SECONDS

    private float fixedDeltaTime;

    private void Awake()
    {
        // The physics step to return to once slow motion is over.
        fixedDeltaTime = Time.fixedDeltaTime;
    }

    private void Update()
    {
        // Uses unscaled time so recovery speed does not depend on the slowdown: from 0.05 it takes
        // about 1.9 s to return to 1 when slowdownLength is 2.
        Time.timeScale += (1f / slowdownLength) * Time.unscaledDeltaTime; // TIME SCALE GOES BACK TO 1 OVER slowdownLength SECONDS OF UNSCALED TIME

        // The clamp holds the scale at 1 between slow-motion calls.
        Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f); // TO KEEP THE TIME BETWEEN 0 AND 1
        if (Time.timeScale == 1f)
            Time.fixedDeltaTime = fixedDeltaTime;
    }

    public void DoSlowmotion() // FUNCTION: DO SLOW MOTION
    {
        Time.timeScale = slowdownFactor; // GETTING THE TIME SCALER (INBUILT VARIABLE IN UNITY FOR TIME)
        // Physics steps shrink with the scale, 0.05 × 0.2 = 0.01 s, so motion stays smooth in slow
        // motion.
        Time.fixedDeltaTime = Time.timeScale * .2f; // (INBUILT VARIABLE IN UNITY FOR TIME) -> FIXED TIME DELTA -> FIXED UPDATE IS MULTIPLED BY TIME SCALE -> SURE ENOUGH THE TIME SCALE IS CHANGING TOO
    }
}
