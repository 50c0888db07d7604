/*
 * Names five animation states, numbered zero to four in declaration order.
 */
using UnityEngine;

public enum AI_Animations
{
    Idle,
    Talk1,
    Talk2,
    Run,
    Walk
}
