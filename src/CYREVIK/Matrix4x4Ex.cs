/*
 * Keeps one Unity Matrix4x4 in a reference object. Static factories return new instances. In-place
 * builders replace the held matrix and return the same object, so calls can be chained. Each
 * builder left-multiplies its new matrix onto the held one, so the last call in a chain is
 * outermost. Several builders and getters treat rows 0–2 as the right, up and forward axes and row
 * 3 as the translation, and SetFromTransform and SetToTransform move data between a Transform and
 * that layout.
 */
using System;
using UnityEngine;

namespace CYREVIK {
	/* This is a wrapper for the builtin Unity class Matrix4x4, since they haven't made it serializable themselves. */
	public sealed class Matrix4x4Ex {
		/// <summary>
		/// The only state. Mutators overwrite it, so an instance shared between callers sees every
		/// chained edit. Factories, inverse, transpose and operator* build new instances instead.
		/// </summary>
		private Matrix4x4 m;

		public Matrix4x4Ex() {
			m = Matrix4x4.identity;
		}

		public Matrix4x4Ex(Matrix4x4 mm) {
			m = mm;
		}

		/// <summary>
		/// Returns a new wrapper and leaves the held matrix unchanged.
		/// </summary>
		public Matrix4x4Ex inverse {
			get {
				return new Matrix4x4Ex(m.inverse);
			}
		}

		public Matrix4x4Ex transpose {
			get {
				return new Matrix4x4Ex(m.transpose);
			}
		}

		public bool isIdentity {
			get {
				return m.isIdentity;
			}
		}

		public static Matrix4x4Ex identity {
			get {
				return new Matrix4x4Ex(Matrix4x4.identity);
			}
		}

		public static Matrix4x4Ex zero {
			get {
				return new Matrix4x4Ex(Matrix4x4.zero);
			}
		}

		public static Matrix4x4Ex TRS(Vector3 pos, Quaternion rot, Vector3 scale) {
			return new Matrix4x4Ex(Matrix4x4.TRS(pos, rot, scale));
		}

		public static Matrix4x4Ex Ortho(float left, float right, float bottom, float top, float zNear, float zFar) {
			return new Matrix4x4Ex(Matrix4x4.Ortho(left, right, bottom, top, zNear, zFar));
		}

		public static Matrix4x4Ex Perspective(float fov, float aspect, float zNear, float zFar) {
			return new Matrix4x4Ex(Matrix4x4.Perspective(fov, aspect, zNear, zFar));
		}

		/// <summary>
		/// Writes the offset into row 3, because the [i, j] indexer is row first. These are the
		/// cells the position getter reads. Unity's own TRS keeps translation in column 3 instead.
		/// </summary>
		public static Matrix4x4Ex CreateTranslate(Vector3 pos) {
			Matrix4x4 mm = Matrix4x4.identity;
			
			mm[3, 0] = pos.x;
			mm[3, 1] = pos.y;
			mm[3, 2] = pos.z;

			return new Matrix4x4Ex(mm);
		}

		/// <summary>
		/// The angle is in radians here and in the Y and Z variants, since it goes straight into
		/// Mathf.Cos and Mathf.Sin. The XYZ-style builders below pass degrees to
		/// Quaternion.AngleAxis.
		/// </summary>
		public static Matrix4x4Ex CreateRotateX(float angx) {
			Matrix4x4 mm = Matrix4x4.identity;

			float cos = Mathf.Cos(angx);
			float sin = Mathf.Sin(angx);

			mm.m11 = cos;
			mm.m12 = -sin;
			mm.m21 = sin;
			mm.m22 = cos;

			return new Matrix4x4Ex(mm);
		}

		public static Matrix4x4Ex CreateRotateY(float angy) {
			Matrix4x4 mm = Matrix4x4.identity;

			float cos = Mathf.Cos(angy);
			float sin = Mathf.Sin(angy);

			mm.m00 = cos;
			mm.m02 = sin;
			mm.m20 = -sin;
			mm.m22 = cos;

			return new Matrix4x4Ex(mm);
		}

		public static Matrix4x4Ex CreateRotateZ(float angz) {
			Matrix4x4 mm = Matrix4x4.identity;

			float cos = Mathf.Cos(angz);
			float sin = Mathf.Sin(angz);

			mm.m00 = cos;
			mm.m01 = -sin;
			mm.m10 = sin;
			mm.m11 = cos;

			return new Matrix4x4Ex(mm);
		}

		public static Matrix4x4Ex CreateRotateXYZ(Vector3 rot) {
			// The product Rx * Ry * Rz rotates a vector by Rz first, then Ry, then Rx. The other
			// named orders follow the same rule, read right to left.
			Quaternion quat = Quaternion.AngleAxis(rot.x, Vector3.right);
			quat *= Quaternion.AngleAxis(rot.y, Vector3.up);
			quat *= Quaternion.AngleAxis(rot.z, Vector3.forward);

			return TRS(Vector3.zero,quat,Vector3.one);
		}

		public static Matrix4x4Ex CreateRotateYXZ(Vector3 rot) {
			Quaternion quat = Quaternion.AngleAxis(rot.y, Vector3.up);
			quat *= Quaternion.AngleAxis(rot.x, Vector3.right);
			quat *= Quaternion.AngleAxis(rot.z, Vector3.forward);

			return TRS(Vector3.zero,quat,Vector3.one);
		}

		public static Matrix4x4Ex CreateRotateZXY(Vector3 rot) {
			Quaternion quat = Quaternion.AngleAxis(rot.z, Vector3.forward);
			quat *= Quaternion.AngleAxis(rot.x, Vector3.right);
			quat *= Quaternion.AngleAxis(rot.y, Vector3.up);

			return TRS(Vector3.zero,quat,Vector3.one);
		}

		public static Matrix4x4Ex CreateRotateZYX(Vector3 rot) {
			Quaternion quat = Quaternion.AngleAxis(rot.z, Vector3.forward);
			quat *= Quaternion.AngleAxis(rot.y, Vector3.up);
			quat *= Quaternion.AngleAxis(rot.x, Vector3.right);
			
			return TRS(Vector3.zero,quat,Vector3.one);
		}

		public static Matrix4x4Ex CreateRotateAxisAngle(float ang, Vector3 axis) {
			return TRS(Vector3.zero,Quaternion.AngleAxis(ang, axis),Vector3.one);
		}

		public static Matrix4x4Ex CreateRotate(Quaternion q) {
			// identity returns a fresh instance, so rotating it in place cannot touch other
			// objects.
			Matrix4x4Ex mm = identity;
			mm.Rotate(q);
			return mm;
		}

		public static Matrix4x4Ex CreateScale(Vector3 scale) {
			Matrix4x4 mm = Matrix4x4.identity;

			// Each diagonal 1 is multiplied by its component, so a zero component collapses that
			// axis.
			mm.m00 *= scale.x;
			mm.m11 *= scale.y;
			mm.m22 *= scale.z;

			return new Matrix4x4Ex(mm);
		}

		public static Matrix4x4Ex CreateLookAtPosition(Vector3 pos, Vector3 targetPos, Vector3 up) {
			// If pos equals targetPos, dir stays zero after Normalize.
			Vector3 dir = targetPos - pos;
			dir.Normalize();

			// Create a lookat matrix
			return CreateLookAtVector(pos, dir, up);
		}

		/// <summary>
		/// Builds right = up × forward, then newup = forward × right, so an approximate up is
		/// corrected to be perpendicular. If up is parallel to forward, the cross product is zero
		/// and Unity's Normalize leaves right and newup at zero. The axes go into rows 0–2 and pos
		/// into row 3.
		/// </summary>
		public static Matrix4x4Ex CreateLookAtVector(Vector3 pos, Vector3 forward, Vector3 up) {
			Matrix4x4 mm = Matrix4x4.identity;

			Vector3 dir = forward.normalized;
			Vector3 right = Vector3.Cross(up, dir);
			right.Normalize();
			Vector3 newup = Vector3.Cross(dir, right);
			newup.Normalize();

			mm.m00 = right.x;
			mm.m01 = right.y;
			mm.m02 = right.z;
			mm.m10 = newup.x;
			mm.m11 = newup.y;
			mm.m12 = newup.z;
			mm.m20 = dir.x;
			mm.m21 = dir.y;
			mm.m22 = dir.z;
			mm.m30 = pos.x;
			mm.m31 = pos.y;
			mm.m32 = pos.z;

			return new Matrix4x4Ex(mm);
		}

		public static Matrix4x4Ex CreateFromTransform(Transform t) {
			// Uses local values only, so the result is relative to the parent.
			// CreateFromTransformWorld takes the full local-to-world matrix.
			return new Matrix4x4Ex(Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale));
		}

		public static Matrix4x4Ex CreateFromTransformWorld(Transform t) {
			return new Matrix4x4Ex(t.localToWorldMatrix);
		}

		public Matrix4x4Ex Identity() {
			m = Matrix4x4.identity;
			return this;
		}

		public Matrix4x4Ex Translate(Vector3 pos) {
			// Left-multiplying places the new step after the existing ones. For example, Translate
			// then Scale leaves Scale * Translate.
			m = CreateTranslate(pos).m * m;
			return this;
		}

		public Matrix4x4Ex RotateXYZ(Vector3 rot) {
			m = CreateRotateXYZ(rot).m * m;
			return this;
		}

		public Matrix4x4Ex RotateYXZ(Vector3 rot) {
			m = CreateRotateYXZ(rot).m * m;
			return this;
		}

		public Matrix4x4Ex RotateZXY(Vector3 rot) {
			m = CreateRotateZXY(rot).m * m;
			return this;
		}

		public Matrix4x4Ex RotateZYX(Vector3 rot) {
			m = CreateRotateZYX(rot).m * m;
			return this;
		}

		public Matrix4x4Ex RotateAxisAngle(float ang, Vector3 axis) {
			m = CreateRotateAxisAngle(ang, axis).m * m;
			return this;
		}

		/// <summary>
		/// Builds the rotation inline and left-multiplies it.
		/// </summary>
		public Matrix4x4Ex Rotate(Quaternion q) {
			// Example: 90° about z gives q = (0, 0, 0.7071, 0.7071), so zz = wz = 0.5. That yields
			// m00 = 0, m01 = 1, m10 = -1, m11 = 0, so row 0, the right axis, becomes (0, 1, 0).
			float xx = q.x * q.x;
			float yy = q.y * q.y;
			float zz = q.z * q.z;
			float yz = q.y * q.z;
			float xz = q.x * q.z;
			float xy = q.x * q.y;
			float wx = q.w * q.x;
			float wy = q.w * q.y;
			float wz = q.w * q.z;

			Matrix4x4 mm = Matrix4x4.identity;
			mm.m00 = 1 - 2 * (yy + zz);
			mm.m01 = 2 * (xy + wz);
			mm.m02 = 2 * (xz - wy);
			mm.m10 = 2 * (xy - wz);
			mm.m11 = 1 - 2 * (xx + zz);
			mm.m12 = 2 * (yz + wx);
			mm.m20 = 2 * (xz + wy);
			mm.m21 = 2 * (yz - wx);
			mm.m22 = 1 - 2 * (xx + yy);

			m = mm * m;
			return this;
		}

		public Matrix4x4Ex Scale(Vector3 scale) {
			m = CreateScale(scale).m * m;
			return this;
		}

		/// <summary>
		/// MultiplyPoint divides by the resulting w. MultiplyPoint3x4 skips that divide, and
		/// MultiplyVector also ignores translation.
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 p) {
			return m.MultiplyPoint(p);
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) {
			return m.MultiplyPoint3x4(p);
		}

		public Vector3 MultiplyVector(Vector3 v) {
			return m.MultiplyVector(v);
		}

		public Vector4 GetRow(int n) {
			return m.GetRow(n);
		}

		public Vector4 GetColumn(int n) {
			return m.GetColumn(n);
		}

		public Matrix4x4Ex SetRow(int n, Vector4 v) {
			m.SetRow(n, v);
			return this;
		}

		public Matrix4x4Ex SetColumn(int n, Vector4 v) {
			m.SetColumn(n, v);
			return this;
		}
		
		public void SetToTransform(Transform transform) {
			// Scale comes from row lengths, while rotation and position are applied in world
			// space.
			transform.localScale = scale;
			transform.rotation = rotation;
			transform.position = position;
		}

		public void SetFromTransform(Transform transform) {
			// Resetting first keeps earlier contents out. The chain leaves S * R * T. Rotation and
			// scale matrices have a bottom row of (0, 0, 0, 1), so left-multiplying them keeps the
			// translation in row 3. The upper 3x3 ends as S * R, whose row i has length |scale_i|.
			Identity();
			Translate(transform.position);
			Rotate(transform.rotation);
			Scale(transform.localScale);
		}


		public Vector3 position {
			get {
				return new Vector3(m.m30, m.m31, m.m32);
			}
		}

		public Quaternion rotation {
			get {
				Quaternion quat;
				quat = new Quaternion();

				// The magnitudes of w, x, y and z come from the diagonal. Max(0, …) stops rounding
				// from handing Sqrt a negative. The result is a unit quaternion only when the
				// upper 3x3 is a pure rotation, since scale changes the diagonal.
				quat.w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2;
				quat.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
				quat.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
				quat.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
				// w keeps its non-negative root. Each other component takes the sign of its
				// off-diagonal difference. Mathf.Sign returns 1 for 0, so a zero difference leaves
				// the component positive.
				quat.x *= Mathf.Sign(quat.x * (m[2, 1] - m[1, 2]));
				quat.y *= Mathf.Sign(quat.y * (m[0, 2] - m[2, 0]));
				quat.z *= Mathf.Sign(quat.z * (m[1, 0] - m[0, 1]));
				return quat;
			}
		}

		public Vector3 scale {
			get {
				// Uses row lengths, so a row scaled by a negative factor still gives a positive
				// length.
				float sx = Mathf.Sqrt(m.m00 * m.m00 + m.m01 * m.m01 + m.m02 * m.m02);
				float sy = Mathf.Sqrt(m.m10 * m.m10 + m.m11 * m.m11 + m.m12 * m.m12);
				float sz = Mathf.Sqrt(m.m20 * m.m20 + m.m21 * m.m21 + m.m22 * m.m22);
				return new Vector3(sx, sy, sz);
			}
		}

		public Vector3 right {
			get {
				// normalized divides out any scale, and a zero row gives a zero vector.
				return new Vector3(m.m00, m.m01, m.m02).normalized;
			}
		}

		public Vector3 up {
			get {
				return new Vector3(m.m10, m.m11, m.m12).normalized;
			}
		}

		public Vector3 forward {
			get {
				return new Vector3(m.m20, m.m21, m.m22).normalized;
			}
		}

		/// <summary>
		/// Returns the plain product m1 * m2 in a new instance, so with column vectors m2 acts
		/// first. A null operand throws NullReferenceException when its field is read.
		/// </summary>
		public static Matrix4x4Ex operator*(Matrix4x4Ex m1, Matrix4x4Ex m2) {
			return new Matrix4x4Ex(m1.m * m2.m);
		}
	}
}
