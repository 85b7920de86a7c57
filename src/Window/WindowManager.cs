using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Window
{
    /// <summary>
    /// Shows messages and confirm/cancel windows, and routes the answer back by window id.
    /// </summary>
    public class WindowManager : Singleton<WindowManager>
    {
        public GameObject window;
        public Text text;
        public Button confirmButton;
        public Text confirmText;
        public Button cancelButton;
        public Text cancelText;
        public Button tapButton;
        public Button closeButton;

        private int windowId;
        private IWindowResponse response;

        /// <summary>
        /// Show a message that the player dismisses.
        /// </summary>
        public void Initialize(string text)
        {
            Initialize(0, null, text, null, null, false, false, true, true, false);
        }

        /// <summary>
        /// Show a window whose answer goes to the response with its id.
        /// </summary>
        /// <param name="reserved">Every caller passes false; nothing reads it.</param>
        public void Initialize(int windowId, IWindowResponse response, string text, string confirm, string cancel,
            bool confirmActive, bool cancelActive, bool tapActive, bool closeActive, bool reserved)
        {
            this.windowId = windowId;
            this.response = response;
            this.text.text = text;
            if (confirmActive)
            {
                confirmText.text = confirm;
            }
            if (cancelActive)
            {
                cancelText.text = cancel;
            }
            confirmButton.gameObject.SetActive(confirmActive);
            cancelButton.gameObject.SetActive(cancelActive);
            tapButton.gameObject.SetActive(tapActive);
            closeButton.gameObject.SetActive(closeActive);
            window.SetActive(true);
        }

        public void OnConfirm()
        {
            Respond(ResponseCode.Confirm);
        }

        public void OnCancel()
        {
            Respond(ResponseCode.Cancel);
        }

        public void OnTap()
        {
            Respond(ResponseCode.Tap);
        }

        public void OnClose()
        {
            Respond(ResponseCode.Close);
        }

        private void Respond(ResponseCode code)
        {
            window.SetActive(false);
            if (response != null)
            {
                response.OnWindowResponse(windowId, code);
            }
        }
    }
}
