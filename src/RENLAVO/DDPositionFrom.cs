using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// Keeps this object at the world position of fromGameObject (which may be inactive; only its
    /// transform is read).
    /// </summary>
    public class DDPositionFrom : MonoBehaviour
    {
        public GameObject fromGameObject;

        void Update()
        {
            if (fromGameObject != null)
            {
                transform.position = fromGameObject.transform.position;
            }
        }
    }
}
