/*
 * Keeps one lazily created shared instance that passes requests to turn a generic view on or off
 * to whatever handlers have subscribed to its two events.
 */
using System;

namespace UIController.UIControllerManagers
{
    public class ViewModeManager
    {
        private static ViewModeManager _instance;

        /// <summary>
        /// Private, so the only way to get an instance is through Current.
        /// </summary>
        private ViewModeManager()
        {
        }

        public static ViewModeManager Current
        {
            get
            {
                // The instance is built on the first read and reused on every later read.
                if (_instance == null)
                {
                    _instance = new ViewModeManager();
                }

                return _instance;
            }
        }

        public void ActivateGenericView()
        {
            // With no subscribers the event is null, so the call does nothing.
            if (RequestActivateGenericView != null)
            {
                RequestActivateGenericView();
            }
        }

        public void DeactivateGenericView()
        {
            if (RequestDeactivateGenericView != null)
            {
                RequestDeactivateGenericView();
            }
        }

        public event Action RequestActivateGenericView;
        public event Action RequestDeactivateGenericView;
    }
}
