/*
 * Plain class rather than a component. Its methods scale a speed value by 1.5 or 0.5, count a
 * timer down from dashDuration by subtracting the current frame's deltaTime within the same call,
 * and then set the value back.
 */
using UnityEngine;

public class SpeedChange
{
    public float dashDuration = 0.2f;
    private float dashTimer;

    public void SpeedUp(float speed)
    {
        {
            float primarySpeed = speed;
            speed = 1.5f * primarySpeed;
            dashTimer = dashDuration;
            while (dashTimer > 0)
            {
                dashTimer -= Time.deltaTime;
            }
            speed = primarySpeed;
        }
    }

    public void SpeedDown(float speed)
    {
        {
            float primarySpeed = speed;
            speed = 0.5f * primarySpeed;
            dashTimer = dashDuration;
            while (dashTimer > 0)
            {
                dashTimer -= Time.deltaTime;
            }
            speed = primarySpeed;
        }
    }
}
