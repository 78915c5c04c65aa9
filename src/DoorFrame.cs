/*
 * Drives the door's Open animation by hand. It scrubs normalized time forward while opening and
 * back while closing, then holds still once an end is reached.
 */
using UnityEngine;

public class DoorFrame : MonoBehaviour
{
    [SerializeField] private Animator animator;

    private readonly int open = Animator.StringToHash("Open");

    private State state;

    private float time;

    private void Update()
    {
        switch (state)
        {
            case State.Idle:
                // Idle keeps re-posing at the stored time, so the door stays where it stopped.
                animator.Play(open, 0, time);
                return;
            case State.Open:
                time += Time.deltaTime;
                break;
            case State.Close:
                time -= Time.deltaTime;
                break;
        }

        time = Mathf.Clamp01(time);

        animator.Play(open, 0, time);

        // Reaching 0 or 1 ends motion, and full travel takes one second because deltaTime is added
        // straight to normalized time. Calling Enter or Exit midway reverses from the current
        // time.
        if (time is <= 0 or >= 1)
            state = State.Idle;
    }

    public void Enter()
    {
        state = State.Open;
    }

    public void Exit()
    {
        state = State.Close;
    }

    private enum State
    {
        Idle,
        Open,
        Close
    }
}
