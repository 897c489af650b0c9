// The scene "ImagePhoto" (the photo event and the album). Its own script is not in this code, so the
// scene holds what the code here looks up: the banner that gives way to the next-image arrow.
using UnityEngine;

public static class ImagePhotoScene
{
	public static void Create()
	{
		GameObject root = Build.Go("2D");
		Build.InterfaceCamera("Camera", root);
		Build.Go("RightArrowBtn", root);
		GameObject banner = Build.Go("Banner", root);
		Build.Add<BoxCollider>(banner);
		Build.Add<ImagePhoto.ImagePhotoBannerEnable>(banner);

		Build.Add<backToTitle>(Build.Button("BackButton", root, null, "pressBackButton"));
	}
}
