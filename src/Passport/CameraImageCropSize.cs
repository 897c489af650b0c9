/*
 * Fixed width and height constants for the image crop size.
 */
using UnityEngine;

namespace Passport
{
	public class CameraImageCropSize
	{
		// 切り抜く画像のサイズ
		public const int width = 300;
		public const int height = 360;
	}
}
