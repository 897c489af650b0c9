/*
 * Adjusts the title scene for the free edition as soon as this object wakes. It hides the
 * change-user button, the first four region buttons and both stock logos, and moves the fifth
 * region button to a marker child of this object. It then adds a logo, a dialog root and two
 * banners from prefabs. Hidden objects go through Diactive, which renames them as well as
 * deactivating them, so later lookups by their original paths find nothing.
 */
using UnityEngine;

namespace Title
{
    public class TitleSceneFreeEditionSwitcher : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefabLogo;

        [SerializeField]
        private GameObject _prefabBannerDialogRoot;

        [SerializeField]
        private GameObject _prefabBanner;

        [SerializeField]
        private BannerPositionDesc _topBannerPositionDesc   = new BannerPositionDesc();
        [SerializeField]
        private BannerPositionDesc _areaBannerPositionDesc  = new BannerPositionDesc();

        void Awake()
        {
            SetupFreeEdition();
        }

        /// <summary>
        /// フリー版の場合の調整を行う
        /// </summary>
        private void SetupFreeEdition()
        {
            Diactive("UIRoot/TitleAssets/NewTitleUI/UserContents/ChangeUserBtn");

            // regionBtn01の場所に５個目のボタンを動的に配置する
            string initialParentPath = "UIRoot/SelectViewAssets/RegionSelect/";
            string[] disableBtnPaths = new string[] { "regionBtn01Set", "regionBtn02Set", "regionBtn03Set", "regionBtn04Set" };
            foreach (var path in disableBtnPaths)
            {
                Diactive(initialParentPath + path);
            }

            // regoinBtn05を動的に配置
            var regionBtnPosition = transform.FindChild("regionBtnPosition");
            // regionBtnPosition is searched among this object's own children, not the whole scene;
            // the region button only takes over its world position.
            var regionBtn = GameObject.Find("UIRoot/SelectViewAssets/RegionSelect/regionBtn05Set");
            regionBtn.transform.position = regionBtnPosition.transform.position;

            Diactive("UIRoot/TitleAssets/NewTitleUI/Logos/LogoEN");
            Diactive("UIRoot/TitleAssets/NewTitleUI/Logos/LogoJP");

            // ロゴを配置
            if (_prefabLogo)
            {
                var instance = Instantiate(_prefabLogo) as GameObject;
                if (instance)
                {
                    // Parented under the Logos node whose LogoEN and LogoJP children were just
                    // hidden, and zeroed so it sits at that node's origin.
                    instance.transform.parent = GameObject.Find("UIRoot/TitleAssets/NewTitleUI/Logos").transform;
                    instance.transform.localPosition = Vector3.zero;
                }
            }

            // ダイアログ用ルート
            if (_prefabBannerDialogRoot)
            {
                var instance = Instantiate(_prefabBannerDialogRoot) as GameObject;
                if (instance)
                {
                    // The fixed name replaces the "(Clone)"-suffixed name Unity gives to
                    // instantiated objects.
                    instance.name = "BannerDialogRoot";
                    instance.transform.parent = GameObject.Find("UIRoot").transform;
                }
            }

            // TitleSceneバナー
            if (_prefabBanner)
            {
                var instance = Instantiate(_prefabBanner) as GameObject;
                if (instance)
                {
                    // The same banner prefab is instantiated twice, once per view. Each copy takes
                    // its placement from its own BannerPositionDesc and goes under its own view
                    // root. Its Banner child is renamed so the two copies can be told apart by
                    // name.
                    _topBannerPositionDesc.ApplyTo(instance, GameObject.Find("UIRoot/TitleAssets"));
                    instance.transform.FindChild("Banner").name = "TopBanner";
                }
            }

            // SelectAreaViewバナー
            if (_prefabBanner)
            {
                var instance = Instantiate(_prefabBanner) as GameObject;
                if (instance)
                {
                    _areaBannerPositionDesc.ApplyTo(instance, GameObject.Find("UIRoot/SelectViewAssets"));
                    instance.transform.FindChild("Banner").name = "SelectAreaBanner";
                }
            }
        }

        private void Diactive(string path)
        {
            var node = GameObject.Find(path);
            if (node)
            {
                // Because of the suffix, a later GameObject.Find with the original path fails even
                // if the object is reactivated. A path that finds nothing is skipped without
                // effect.
                node.name = node.name + ".disable";
                node.SetActive(false);
            }
        }
    }
}
