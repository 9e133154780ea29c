/*
 * Moves a 2D object with the pointer by easing it each frame toward targetPosition, which a single
 * coroutine chases. OnBeginDrag stores the grip offset, OnDrag retargets, and OnEndDrag adds
 * inertia and AdjustFinalPosition. With dontCrossBounds, targets stop short of Bounds-layer
 * colliders. Listeners get onPicked, onDragged for each moved frame, and onDropped once movement
 * ends after release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common {
	public class DraggableObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		public delegate void OnDragged(Vector3 from, Vector3 to);
		public delegate void OnDropped();
		public delegate void OnPicked();

		public float slowDownExponentFactor = 10;
		public float minSpeed = 10;
		public float inertionFactor = 0;
		public bool dontCrossBounds = false;
		public event OnPicked onPicked;
		public virtual event OnDragged onDragged;
		public virtual event OnDropped onDropped;

		LayerMask boundsMask;
		private Vector3 selectionOffset;
		private Vector3 targetPosition;
		private Coroutine movingCoroutine;
		private bool isDragging;

		protected virtual Vector3 GetTargetPosition() {
			return GetMousePositionInWorld() - selectionOffset;
		}

		protected virtual Vector3 AdjustTargetPosition(Vector3 position) {
			return position;
		}

		protected virtual Vector3 AdjustFinalPosition(Vector3 position) {
			return position;
		}

		public void MoveToTargetPosition(bool needMoving = true) {
			// Only one movement coroutine runs at a time; new drag targets just update
			// targetPosition, which the running loop reads each frame. A piece already at its
			// target finishes the coroutine at once, so that handle is not kept.
			if (needMoving && movingCoroutine == null) {
				// Measured before the start, since StartCoroutine runs the body up to its first
				// yield immediately and would already have moved the piece.
				bool arrived = IsAtTarget();
				var coroutine = StartCoroutine(MoveToTargetPositionCoroutine());
				if (!arrived)
					movingCoroutine = coroutine;
			}
			else if (!needMoving && movingCoroutine != null) {
				StopCoroutine(movingCoroutine);
				movingCoroutine = null;
			}
		}

		private bool IsAtTarget() {
			return (targetPosition - transform.position).sqrMagnitude <= 1e-6f;
		}

		static private Vector3 GetMousePositionInWorld() {
			return Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}

		private Vector3 GetTargetPositionWithRayCast(bool enableIntertion) {
			Vector3 targetPosition = GetTargetPosition();
			var targetDirection = targetPosition - transform.position;
			// Inertia pushes the target further along the piece-to-pointer direction: from (0,0)
			// toward (2,0) with factor 0.5 the target becomes (3,0).
			if (enableIntertion)
				targetPosition += targetDirection * inertionFactor;
			targetPosition = AdjustTargetPosition(targetPosition);
			
			if (dontCrossBounds)
			{
				// The ray uses the direction taken before inertia and adjustment and hits only
				// Bounds-layer colliders; a hit closer than the target distance plus 0.01 moves
				// the target to 0.01 short of the hit point.
				var raycastHit = Physics2D.Raycast(transform.position, targetDirection, Mathf.Infinity, boundsMask);
				if (raycastHit)
				{
					targetDirection.Normalize();

					var raycastDirection = raycastHit.point - (Vector2)transform.position;
					float raycastDistance = raycastDirection.magnitude, needDistance = 
						((Vector2)(targetPosition - transform.position)).magnitude;
					if (raycastDistance < needDistance + 0.01f)
						targetPosition = (Vector3)raycastHit.point - targetDirection * 0.01f;
				}
			}
			return targetPosition;
		}

		
		private void OnDraggedTriggered(Vector3 from, Vector3 to) {
			if (onDragged != null)
				onDragged(from, to);
		}
		
		private void OnDroppedTriggered() {
			// Skipped while the pointer is still held, so the coroutine ending because the piece
			// caught up mid-drag is not reported as a drop.
			if (!isDragging && onDropped != null)
				onDropped();
		}

		private System.Collections.IEnumerator MoveToTargetPositionCoroutine()
		{
			while (!IsAtTarget()) {
				var currentPosition = transform.position;
				var distanceToTarget = (targetPosition - currentPosition).magnitude;

				// Example: factor 10, 0.5 units left, minSpeed 10 and a 0.02 s frame give (5 + 10)
				// * 0.02 = 0.3 units; the distance term slows the approach, minSpeed makes sure it
				// lands, and MoveTowards never overshoots.
				var step = (slowDownExponentFactor * distanceToTarget + minSpeed) * Time.deltaTime;
				transform.position = Vector3.MoveTowards(currentPosition, targetPosition, step);
				OnDraggedTriggered(currentPosition, transform.position);
				yield return null;
			}
			OnDroppedTriggered();
			movingCoroutine = null;
		}



		private void Awake() {
			boundsMask = LayerMask.GetMask("Bounds");
		}
		
		public void OnBeginDrag(PointerEventData eventData) {
			isDragging = true;

			// Keeps the grip point under the pointer instead of snapping the object's origin to
			// it.
			selectionOffset = GetMousePositionInWorld() - transform.position;
			if (onPicked != null)
				onPicked();
		}

		public void OnDrag(PointerEventData eventData)
		{
			targetPosition = GetTargetPositionWithRayCast(false);
			MoveToTargetPosition(true);
		}
		
		public void OnEndDrag(PointerEventData eventData) {
			targetPosition = GetTargetPositionWithRayCast(true);
			targetPosition = AdjustFinalPosition(targetPosition);
			// Cleared before moving so that a piece already at its target, whose coroutine
			// finishes inside this call, still raises onDropped.
			isDragging = false;
			MoveToTargetPosition(true);
		}

	}
}
