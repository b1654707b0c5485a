using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes a horizontal grid for scrolling and snaps it to the nearest cell stop.
/// </summary>
public class HorizontalGridSnap : MonoBehaviour {

	private GridLayoutGroup grid;
	private RectTransform rect;
	private ScrollRect scrollRect;

	private void Start() {
		grid = GetComponent<GridLayoutGroup>();
		rect = GetComponent<RectTransform>();
		scrollRect = GetComponentInParent<ScrollRect>();

		// The width allows two extra cells of padding. For example, 3 children, cell 100 and
		// spacing 10 give 5*100+2*10 = 520.
		rect.sizeDelta = new Vector2((transform.childCount + 2) * grid.cellSize.x + (transform.childCount - 1f) * grid.spacing.x, rect.sizeDelta.y);
		// Integer division: 3 children give 1, so the offset is one cell pitch (110 in that
		// example).
		float fixLevelForSpacing = (grid.cellSize.x + grid.spacing.x) * (transform.childCount / 2);
		int levelHelper = 0;
		rect.localPosition = new Vector2(
			fixLevelForSpacing - (grid.cellSize.x + grid.spacing.x) * levelHelper,
			rect.localPosition.y
		);
	}

	public void OnTouchDown() {
	}

	public void OnTouchUp() {
		// Rounds to the nearest multiple of the pitch and clamps it to half the overflow past the
		// viewport, then moves the grid there.
		float closestStopPosition = Mathf.Round(rect.localPosition.x / (grid.cellSize.x + grid.spacing.x)) * (grid.cellSize.x + grid.spacing.x);
		closestStopPosition = Mathf.Sign(closestStopPosition) * Mathf.Min(Mathf.Abs(closestStopPosition),
			(rect.rect.width - scrollRect.GetComponent<RectTransform>().rect.width) / (2f));
		rect.localPosition = new Vector2(closestStopPosition, rect.localPosition.y);
	}
}
