using UnityEngine;

using Passport;

public class PhotoFrame : MonoBehaviour 
{
    public Texture2D photo
    {
        set
        {
            // Both default photos are hidden first, so only the one for the current language
            // shows.
            transform.FindChild("DefaultPhotoEN").gameObject.SetActive(false);
            transform.FindChild("DefaultPhotoJP").gameObject.SetActive(false);

            if (value == null)
            {
                // A null photo shows the default picture for the current language code instead of
                // the Photo child.
                transform.FindChild("Photo").gameObject.SetActive(false);
                transform.FindChild("DefaultPhoto" + SharedSettings.common.common.languageCode).gameObject.SetActive(true);
                return;
            }

            var photoTrans = transform.FindChild("Photo");

            // Apply uploads pending pixel changes to the GPU before the texture is displayed.
            value.Apply();
            photoTrans.GetComponent<UITexture>().mainTexture = value;
            photoTrans.gameObject.SetActive(true);
        }
    }
}
