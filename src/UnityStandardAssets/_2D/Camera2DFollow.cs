/*
 * Makes a camera follow a target with damped motion, leading in the direction of recent horizontal
 * movement. Each Update sets a look-ahead offset when the target moved more than a threshold along
 * x since the last frame, and otherwise eases the offset back to zero. It then smooth-damps toward
 * the target plus that offset. The result is pinned to z -10, clamped so a half-width of 10 units
 * stays inside the corner markers, and optionally held at the starting height.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public bool keepYPos;
        private float YPos;

        public Transform target;
        public Transform leftCorner;
        public Transform rightCorner;
        public float damping = 1;
        public float lookAheadFactor = 3;
        public float lookAheadReturnSpeed = 0.5f;
        public float lookAheadMoveThreshold = 0.1f;

        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;


        // Use this for initialization
        private void Start()
        {
            if (target != null)
            {
                m_LastTargetPosition = target.position;
                m_OffsetZ = (transform.position - target.position).z;
                // Detaching the camera keeps it from being carried along by the target it follows.
                transform.parent = null;
            }

            YPos = transform.position.y;
            // YPos is recorded here for keepYPos. The z is forced to -10 here and again every
            // frame, whatever offset was computed above.
            transform.position = new Vector3(transform.position.x, YPos, -10);
        }


        // Update is called once per frame
        private void Update()
        {
            if (target != null)
            {
                var xMoveDelta = (target.position - m_LastTargetPosition).x;

                bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

                if (updateLookAheadTarget)
                {
                    // The offset jumps rather than blends. With lookAheadFactor 3 and a move to
                    // the left, it is set straight to (-3,0,0).
                    m_LookAheadPos = lookAheadFactor*Vector3.right*Mathf.Sign(xMoveDelta);
                }
                else
                {
                    m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero,
                        Time.deltaTime*lookAheadReturnSpeed);
                }

                Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward*m_OffsetZ;
                Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

                transform.position = new Vector3(newPos.x, newPos.y, -10f);
                // This half-width is fixed rather than taken from the camera's size. If the
                // corners are less than 20 units apart, the right clamp wins because it is applied
                // last.
                float camHorExtend = 10;

                if (leftCorner != null)
                {
                    if (transform.position.x - camHorExtend < leftCorner.position.x)
                    {
                        transform.position = new Vector3(leftCorner.position.x + camHorExtend, transform.position.y,
                            transform.position.z);
                    }
                }

                if (rightCorner != null)
                {
                    if (transform.position.x + camHorExtend > rightCorner.position.x)
                    {
                        transform.position = new Vector3(rightCorner.position.x - camHorExtend,
                            transform.position.y, transform.position.z);
                    }
                }


                if (keepYPos)
                {
                    transform.position = new Vector3(transform.position.x, YPos, transform.position.z);
                }


                m_LastTargetPosition = target.position;
            }
        }
    }
}
