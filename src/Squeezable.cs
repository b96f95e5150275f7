/*
 * Counts idle cycles reported to IdleAnimEnded_ANIMATOR and sets the Animator's "Squeeze" trigger
 * once every interval cycles.
 */
using UnityEngine;

public class Squeezable : MonoBehaviour
{
    int _idleCounter;

    Animator _animator;

    public int interval = 1;
    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void IdleAnimEnded_ANIMATOR()
    {
        _idleCounter++;
        if (_idleCounter >= interval) {
            _animator.SetTrigger("Squeeze");
            _idleCounter = 0;
        }
    }

    void OnEnable()
    {
        // Starting one short of interval makes the first idle end after enabling squeeze at once;
        // with interval 3, the counter goes from 2 to 3.
        _idleCounter = interval - 1;
    }
}
