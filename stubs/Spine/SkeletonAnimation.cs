// Stand-in for the Spine runtime (skeleton animation; not available here): only the types the
// intro's scripts name.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }
}
