/*
 * Static accessors that locate passport scene objects by name or path under the "3D" and "2D" root
 * objects. Nothing is cached: each call searches the hierarchy again, so results follow later
 * renames and reparenting, and the roots must be active for GameObject.Find to return them.
 */
using UnityEngine;

namespace Passport
{
    public sealed class PassportSceneHirarchy
    {
        /// <summary>
        /// With no active "3D" object this is null and the Root3D-based methods throw.
        /// </summary>
        public static GameObject Root3D { get { return GameObject.Find("3D"); } }
        public static GameObject Root2D { get { return GameObject.Find("2D"); } }

        public static Transform Camera3D() { return Root3D.transform.FindChild("3D Camera"); }
        public static Transform Camera2D() { return Root2D.transform.FindChild("2D Camera"); }

        public static Transform BackButton() { return Root2D.transform.FindChild("BackButton"); }

        public static Transform Passport() { return Root3D.transform.FindChild("Passport"); }
        /// <summary>
        /// FindChild takes slash-separated paths, walking nested children from the root.
        /// </summary>
        public static Transform GenderLabel() { return Root3D.transform.FindChild("Passport/Page1/Front/Contents/GenderLabel"); }
        public static Transform NameLabel() { return Root3D.transform.FindChild("Passport/Page1/Front/Contents/NameLabel"); }
        public static Transform PassportPhotoFrame() { return Root3D.transform.FindChild("Passport/Page1/Front/Contents/PhotoFrame"); }
        /// <summary>
        /// lang is appended directly, so an argument "EN" looks for Photo/DefaultPhotoEN.
        /// </summary>
        public static Transform PassportPhoto(string lang) { return Root3D.transform.FindChild("Passport/Page1/Front/Contents/Photo/DefaultPhoto" + lang); }

        public static Transform ChangeBtn() { return Root3D.transform.FindChild("Passport/Page1/Front/changeBtn"); }
        public static Transform ChangeBtnLabel() { return Root3D.transform.FindChild("Passport/Page1/Front/changeBtn/BtnLabel"); }

        public static Transform PageTurn() { return Root2D.transform.FindChild("PageTurn"); }

        public static Transform StartGameBtn() { return Root2D.transform.FindChild("Chizuko/StartGameBtn"); }

        public static Transform Popup() { return Root2D.transform.FindChild("Popup"); }

        /// <summary>
        /// The page number is appended directly: 10 gives Popup/contents/page10.
        /// </summary>
        public static Transform PopupPage(int page) { return Root2D.transform.FindChild("Popup/contents/page" + page); }
        public static Transform PopupCloseButton() { return Root2D.transform.FindChild("Popup/CloseBtn"); }
    }
}
