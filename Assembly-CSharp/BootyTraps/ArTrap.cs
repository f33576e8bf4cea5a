/*
 * Carries per-object data in m_type, m_timestamp (starts at -1) and the matrix m_deviceTMarker;
 * HideDone destroys the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    public class ArTrap : MonoBehaviour
    {
        public int m_type = 1;
        public float m_timestamp = -1f;
        public Matrix4x4 m_deviceTMarker = new Matrix4x4();

        void Awake ()
        {
        }

        private void Hide ()
        {
        }

        private void HideDone ()
        {
            Destroy(gameObject);
        }
    }
}
