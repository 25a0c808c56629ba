/*
 * A ScrollRect that, when a drag ends, picks the child of content nearest the viewport centre,
 * allowing for the current velocity. It tells registered listeners about that item and steers the
 * scroll until the item is centred. LateUpdate keeps replacing the velocity with one proportional
 * to the item's remaining offset while both point the same way, then places the item exactly and
 * ends snapping. Offsets are computed in viewport space from anchored positions, anchors, pivots
 * and rect sizes, and starting a new drag cancels any snap in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ElneRex.EasyUI
{
    public class cSnapScrollRect : ScrollRect
    {
        /// <summary>
        /// Item being snapped to; null when no snap is running.
        /// </summary>
        private RectTransform m_SnapItem;
        public delegate void OnSnapDelegate(RectTransform target);
        private OnSnapDelegate m_Listener;

        public void RegisterListener(OnSnapDelegate listener)
        {
            m_Listener += listener;
        }

        public void UnregisterListener(OnSnapDelegate listener)
        {
            m_Listener -= listener;
        }

        private void OnSnapBegin(RectTransform snappedItem)
        {
            if (m_Listener != null)
            {
                m_Listener(snappedItem);
            }
        }

        public RectTransform GetSnappedItem()
        {
            // Uses the same velocity weighting as the snap target chosen at the end of a drag.
            return GetMiddleItem(0.25f);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            // Clears the target so LateUpdate stops overriding the velocity while the user drags.
            m_SnapItem = null;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            if (horizontal == false && vertical == false)
            {
                return;
            }   
            
            // Listeners hear about the chosen item before the snap starts moving; the velocity set
            // here is the first step toward it.
            m_SnapItem = GetMiddleItem(0.25f);
            OnSnapBegin(m_SnapItem);
            velocity = GetItemSnapVelocity();
        }

        public Vector2 GetContentRelativeOffset()
        {
            // Starts from half the content width on x only, then adds the anchor midpoint scaled
            // to the viewport and the anchored position, minus half the viewport. Example: a
            // viewport 400 wide, content 1000 wide, anchors at 0 and anchored x 0 give 500 + 0 + 0
            // - 200 = 300.
            Vector2 contentRelativeOffset = new Vector2(0.5f * content.rect.width, 0.0f);

            RectTransform viewPort = transform.GetComponent<RectTransform>();
            Vector2 anchorNormalised = (content.anchorMax - content.anchorMin) * 0.5f + content.anchorMin;
            contentRelativeOffset.x += anchorNormalised.x * viewPort.rect.width;
            contentRelativeOffset.y += anchorNormalised.y * viewPort.rect.height;
            contentRelativeOffset.x += content.anchoredPosition.x - viewPort.rect.width * 0.5f;
            contentRelativeOffset.y += content.anchoredPosition.y - viewPort.rect.height * 0.5f;

            return contentRelativeOffset;
        }

        private Vector2 GetItemRelativeOffset(Vector2 contentRelativeOffset, RectTransform item)
        {
            Vector2 itemRelativeOffset = item.anchoredPosition;
            // Moves the item's anchored position from its pivot to its centre; a 100-wide item
            // with pivot x 0 gains 50.
            itemRelativeOffset.x += item.rect.width * (0.5f - item.pivot.x);
            itemRelativeOffset.y += item.rect.height * (0.5f - item.pivot.y);
            itemRelativeOffset += contentRelativeOffset;

            return itemRelativeOffset;
        }

        public void SetFocus(int index)
        {
            if (content == null)
            {
                Debug.LogWarning("cSnapScrollRect::SetFocus: Content is not defined. (" + transform.name + ")");
                return;
            }

            RectTransform nevCenteredItem = GetMiddleItem(0.25f);
            Vector2 contentRelativeOffset = GetContentRelativeOffset();
            Vector2 middleItemRelativeOffset = GetItemRelativeOffset(contentRelativeOffset, nevCenteredItem);
            Vector2 snapItemRelativeOffset = GetItemRelativeOffset(GetContentRelativeOffset(), content.GetChild(index).GetComponent<RectTransform>());
            // Shifts content by the difference so the requested child ends where the currently
            // selected middle item was; velocity is left unchanged.
            content.anchoredPosition -= (snapItemRelativeOffset - middleItemRelativeOffset);
        }

        private int GetMiddleItemIndex(float motionDirectionMultiplier)
        {
            int middleItem = -1;
            Vector2 minRelativeOffset = Vector2.zero;
            Vector2 contentRelativeOffset = GetContentRelativeOffset();

            for (int i = 0; i < content.childCount; ++i)
            {
                RectTransform item = content.GetChild(i).GetComponent<RectTransform>();
                Vector2 itemRelativeOffset = GetItemRelativeOffset(contentRelativeOffset, item);
                
                // ignore direction
                Vector2 itemRelativeOffset1 = itemRelativeOffset;
                // Adds a fraction of the velocity to predict where the item is heading, then takes
                // absolute values so items on either side are compared by distance. Example:
                // velocity x -800 with multiplier 0.25 shifts each offset by -200.
                itemRelativeOffset1 += velocity * motionDirectionMultiplier;
                itemRelativeOffset1.x = Mathf.Abs(itemRelativeOffset1.x);
                itemRelativeOffset1.y = Mathf.Abs(itemRelativeOffset1.y);

                // The first child always seeds the choice; a later child replaces it only if it is
                // no farther away on both axes, so an item nearer on x but farther on y is not
                // picked. Returns -1 only when content has no children.
                if (middleItem == -1 || (minRelativeOffset.x >= itemRelativeOffset1.x && minRelativeOffset.y >= itemRelativeOffset1.y))
                {
                    middleItem = i;
                    minRelativeOffset = itemRelativeOffset1;
                }
            }

            return middleItem;
        }

        private RectTransform GetMiddleItem(float motionDirectionMultiplier)
        {
            int middleItem = GetMiddleItemIndex(motionDirectionMultiplier);
            if (middleItem == -1)
            {
                return null;
            }
            return content.GetChild(middleItem).GetComponent<RectTransform>();
        }

        private Vector2 GetItemSnapVelocity()
        {
            // We multiple by 10 as with a normal (non-rubber band) scroll at top speed, so we just need to get it so the
            // item can reach the snap width with the sam velocity that the drag was performed
            Vector2 snapItemRelativeOffset = GetItemRelativeOffset(GetContentRelativeOffset(), m_SnapItem);
            // Points opposite the remaining offset, so the speed falls as the item nears the
            // centre; an offset of 30 gives -300.
            return -snapItemRelativeOffset * 10.0f;
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            if (m_SnapItem == null)
            {
                return;
            }

            Vector2 snapVelocity = GetItemSnapVelocity();
            // A positive dot product means the scroll is still heading toward the item; once it
            // stops or overshoots, the position is set exactly and snapping ends.
            if (Vector2.Dot(velocity, snapVelocity) > 0.0f)
            {
                velocity = snapVelocity;
            }
            else
            {
                SetPosition(GetItemRelativeOffset(GetContentRelativeOffset(), m_SnapItem));
                m_SnapItem = null;
            }
        }

        private void SetPosition(Vector2 relativeOffset)
        {
            // Subtracting the item's offset leaves it at zero offset from the centre, and zeroing
            // velocity stops further inertia.
            content.anchoredPosition -= relativeOffset;
            velocity = Vector2.zero;
        }
    }
}
