/*
 * Base for the passport popup pages: setting current hides the page that held it before, and
 * GotoPage hides the message, deactivates this page and activates the popup page at the given
 * index.
 */
using UnityEngine;

namespace Passport
{
    public abstract class PassportPopupPageBase : MonoBehaviour
    {
        private static PassportPopupPageBase _current = null;

        public static PassportPopupPageBase current
        {
            get
            {
                return _current;
            }
            set
            {
                if (_current && _current != value)
                {
                    _current.gameObject.SetActive(false);
                }
                _current = value;
            }
        }

        protected void GotoPage(int page)
        {
            Chizuko.HideMessage();

            gameObject.SetActive(false);
            PassportSceneHirarchy.PopupPage(page).gameObject.SetActive(true);
        }
    }
}
