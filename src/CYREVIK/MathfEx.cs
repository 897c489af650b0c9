using UnityEngine;

namespace CYREVIK
{
	public static class MathfEx 
	{
		/// <summary>
		/// probably 3 dimention version of FergusonCoons.
		/// </summary>
		/// <returns>The coons3.</returns>
		/// <param name="p1">P1: start point</param>
		/// <param name="v1">V1: start vector(not direction!)</param>
		/// <param name="p2">P2: target position</param>
		/// <param name="v2">V2: target vector</param>
		/// <param name="t">interpolation parameter</param>
		public static Vector3 FergusonCoons3( Vector3 p1,Vector3 v1 ,Vector3 p2,Vector3 v2, float t){
			float t2 = t * t;
			float t3 = t2 * t;
			Vector3 A = 2 * ( p1 - p2 ) + v1 + v2;
			Vector3 B = 3 * ( p2 - p1 ) - 2 * v1 - v2;
			return A * t3 + B * t2 + v1 * t + p1;
		}
		public static Vector3 CatmullRom3( Vector3 p0, Vector3 p1,Vector3 p2,Vector3 p3, float t){
			float t2 = t * t;
			float t3 = t2 * t;
			// Tangents are half the span between the neighbouring points, so the curve passes from
			// p1 to p2 as t goes from 0 to 1.
			Vector3 v1 = ( p2 - p0 ) * 0.5f;//p1
			Vector3 v2 = ( p3 - p1 ) * 0.5f;//p2
			Vector3 A = 2 * ( p1 - p2 ) + v1 + v2;
			Vector3 B = 3 * ( p2 - p1 ) - 2 * v1 - v2;
			return A * t3 + B * t2 + v1 * t + p1;
		}

		/// <summary>
		/// Rounds to 360 Degree.[0-360)
		/// </summary>
		/// <returns>angle</returns>
		/// <param name="ang">Ang.</param>
		public static float RoundAngle360(float ang)
		{
			float now_angle = ang;
			if( now_angle >= 360f )
			{
				// Truncation removes whole turns; for example 725 gives count 2 and a result of 5.
				int count = (int)( now_angle * (1f/360f) );
				now_angle -= count * 360f;
			}
			else if( now_angle < 0f )
			{
				// The +1 adds one extra turn for negative input; for example -30 gives count 1 and
				// a result of 330. An exact multiple such as -360 reaches 360 and is set to 0
				// below.
				int count = (int)(Mathf.Abs(now_angle *(1f/360f))) + 1;
				now_angle += count * 360f;
			}
			// Float rounding can leave exactly 360, which is folded back into [0,360).
			if(now_angle==360f){now_angle=0f;}
			return now_angle;
		}
		
		/// <summary>
		/// Rounds angle[-180,180).
		/// </summary>
		/// <returns>angle</returns>
		/// <param name="ang">Ang.</param>
		public static float RoundAngle180(float ang)
		{
			float now_angle = ang;
			if( now_angle >= 360f )
			{
				// Values from -180 up to just below 360 skip both branches and are handled by the
				// check below.
				int count = (int)( now_angle * (1f/360f) );
				now_angle -= count * 360f;
			}
			else if( now_angle < -180f )
			{
				int count = (int)(Mathf.Abs(now_angle *(1f/360f))) + 1;
				now_angle += count * 360f;
			}
			//エッジでキレるから
			if(now_angle >= 180f ){
				// For example 270 becomes -90, which keeps the result in [-180,180).
				now_angle = - ( 360f - now_angle );
			}
			return now_angle;
		}
	}
}
