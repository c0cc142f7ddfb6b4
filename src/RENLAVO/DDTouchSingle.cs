using System.Collections.Generic;
using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// Tracks a single finger (or the mouse) and, each frame it moves, calls the callbacks in the
    /// order they were added until one returns true.
    /// </summary>
    public class DDTouchSingle : MonoBehaviour
    {
        private readonly List<DDTouchCallback> mCallbacks = new List<DDTouchCallback>();
        private readonly DDTouch mTouch = new DDTouch();
        private bool mDown;
        private Vector3 mLastPosition;

        public void AddCallback(DDTouchCallback aCallback)
        {
            mCallbacks.Add(aCallback);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mDown = true;
                mLastPosition = Input.mousePosition;
            }
            if (!mDown)
            {
                return;
            }
            if (Input.GetMouseButtonUp(0))
            {
                mDown = false;
            }
            Vector3 position = Input.mousePosition;
            mTouch.DeltaPosition = position - mLastPosition;
            mLastPosition = position;
            if (mTouch.DeltaPosition != Vector3.zero)
            {
                for (int i = 0; i < mCallbacks.Count; i++)
                {
                    if (mCallbacks[i](mTouch))
                    {
                        break;
                    }
                }
            }
        }
    }
}
