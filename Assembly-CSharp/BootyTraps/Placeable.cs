/*
 * Base for placed objects whose pose combines a base value and an offset. Position is horizontal
 * plus horizontalOffset on X/Z and vertical plus verticalOffset on Y, and yaw is rotation plus
 * rotationOffset. Set methods change one part, reapply the pose and keep the object from sinking
 * below UXManager.floorHeight. Maintain methods rebase the base values and adjust the offsets so
 * that the combined pose stays put.
 */
using UnityEngine;

namespace BootyTraps
{
    public abstract class Placeable : MonoBehaviour
    {
        public Transform horizontalTransform;
        public Vector3 placementGizmoScale = new Vector3(0.5f, 0.5f, 0.5f);
        public bool canRotate = true;

        public Vector2 horizontal { get; private set; }
        public Vector2 horizontalOffset { get; private set; }
        public float vertical { get; private set; }
        public float verticalOffset { get; private set; }
        public float rotation { get; private set; }
        public float rotationOffset { get; private set; }

        public void SetHorizontal(Vector2 horizontal)
        {
            this.horizontal = horizontal;
            SetPosition();
        }

        public void SetHorizontalOffset(Vector2 horizontalOffset)
        {
            this.horizontalOffset = horizontalOffset;
            SetPosition();
        }

        public void SetVertical(float vertical)
        {
            // A move is ignored only when both the current and the new height sit within 0.05 of
            // the floor. For example, with floor 0 and offset 0, a height of 0.02 asked to go to
            // 0.04 is ignored; lifting off the floor is allowed.
            if (vertical + verticalOffset > UXManager.floorHeight + 0.05f || this.vertical + verticalOffset > UXManager.floorHeight + 0.05f)
            {
                this.vertical = vertical;
                SetPosition();
            }
        }

        public void SetVerticalOffset(float verticalOffset)
        {
            this.verticalOffset = verticalOffset;
            SetPosition();
        }

        public void LookAt(Transform lookAt)
        {
            transform.LookAt(lookAt);
            rotation = transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(0f, rotation + rotationOffset, 0f);
        }

        public void SetRotationOffset(float rotationOffset)
        {
            this.rotationOffset = rotationOffset;
            transform.rotation = Quaternion.Euler(0f, rotation + rotationOffset, 0f);
        }

        void SetPosition()
        {
            // Raises verticalOffset by however far the total is below the floor. With floor 0,
            // vertical 0.2 and offset -0.5, lowestY is -0.3, the offset becomes -0.2, and Y lands
            // on 0.
            float lowestY = Mathf.Min(vertical + verticalOffset - UXManager.floorHeight, 0);
            verticalOffset -= lowestY;

            transform.position = new Vector3(
                horizontal.x + horizontalOffset.x,
                vertical + verticalOffset,
                horizontal.y + horizontalOffset.y
            );

            // More than 0.05 above the floor, horizontalTransform is turned 90° about X when
            // canRotate is set; on the floor it goes back to identity.
            if (vertical + verticalOffset > UXManager.floorHeight + 0.05f)
            {
                if (canRotate)
                {
                    horizontalTransform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                }
            }
            else
            {
                horizontalTransform.localRotation = Quaternion.identity;
            }
        }

        public void MaintainOffsets(Vector2 newHorizontal, float newVertical, Transform newLookAt)
        {
            // The offset absorbs the change in the base. For example, horizontal (1,0) with offset
            // (0.5,0) moved to (2,0) gives offset (-0.5,0), so the sum is still 1.5; position
            // isn't reapplied because the sum is unchanged.
            horizontalOffset -= (newHorizontal - horizontal);
            horizontal = newHorizontal;

            verticalOffset -= (newVertical - vertical);
            vertical = newVertical;

            transform.LookAt(newLookAt);
            // The yaw offset absorbs the change in look-at yaw, so rotation plus rotationOffset
            // stays the same before it is reapplied around Y only.
            rotationOffset -= transform.rotation.eulerAngles.y - rotation;
            rotation = transform.rotation.eulerAngles.y;
            transform.rotation = Quaternion.Euler(0f, rotation + rotationOffset, 0f);
        }

        public void MaintainHorizontalOffset(Vector2 newHorizontal)
        {
            horizontalOffset -= (newHorizontal - horizontal);
            horizontal = newHorizontal;
        }

        public void MaintainVerticalOffset(float newVertical)
        {
            verticalOffset -= (newVertical - vertical);
            vertical = newVertical;
        }

        public void MaintainRotationOffset(Transform newLookAt)
        {
            transform.LookAt(newLookAt);
            rotationOffset -= transform.rotation.eulerAngles.y - rotation;
            rotation = transform.rotation.eulerAngles.y;
        }
    }
}
