using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// One finger as DDTouchSingle reports it: how far it moved since the last frame, in screen
    /// pixels.
    /// </summary>
    public class DDTouch
    {
        public Vector3 DeltaPosition;
    }
}
