/*
 * Extends TweenAlpha so each step copies alpha into every child RageSpline's fill colour and
 * rebuilds their meshes only when alpha changes.
 */
using UnityEngine;

/// <summary>国名の色と、袋文字の両方のAlphaTween を同時に制御する</summary>
public class FFCountryNameAlaphaTween : TweenAlpha
{
	private float _prevAlpha = -1;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		base.OnUpdate(factor, isFinished);
		
		float newAlpha = alpha;
		if (newAlpha != _prevAlpha) {
			RageSpline[] splines = transform.GetComponentsInChildren<RageSpline>( );
			foreach (RageSpline spline in splines)
			{
				spline.fillColor1.a = newAlpha;
				spline.RefreshMesh();
			}
			_prevAlpha = newAlpha;
		}
	}
}
