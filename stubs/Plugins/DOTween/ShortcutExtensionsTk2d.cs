// Stand-in for DOTween's tk2d shortcuts (DG.Tweening.ShortcutExtensionsTk2d): fade and colour of sprites and text meshes.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensionsTk2d
	{
		public static Tweener DOFade(this tk2dBaseSprite target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration).SetTarget(target);
		}

		public static Tweener DOFade(this tk2dTextMesh target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration).SetTarget(target);
		}

		public static Tweener DOColor(this tk2dTextMesh target, Color endValue, float duration)
		{
			return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
		}
	}
}
