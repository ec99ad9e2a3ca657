/*
 * A lazily created singleton that fixes the texture folder suffix once. More than 550 MB of system
 * memory gives an empty suffix, and anything less gives "_sd".
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class TextureSizeConfigure
    {
        private bool _hd;
        private static TextureSizeConfigure _instance;
        private TextureSizeConfigure()
        {
            _hd = SystemInfo.systemMemorySize > 550;
        }

        public static TextureSizeConfigure Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TextureSizeConfigure();
                }

                return _instance;
            }
        }

        public string GetTextureSize()
        {
            // The suffix is appended to folder names such as mainmenu_back.
            return _hd ? string.Empty : "_sd";
        }
    }
}
