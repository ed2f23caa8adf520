// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions).
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// The game never snaps to whole units.
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping)
		{
			// The snapping argument is ignored in this stub; in DOTween, true rounds the tweened
			// values to whole numbers.
			return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).SetTarget(target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration).SetTarget(target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration).SetTarget(target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration).SetTarget(target);
		}
	}
}
