/*
 * Serializable shapes for a list of apps with name, id, and icon, image and market URLs.
 */
using System;

namespace TeltaNix.DiffuseX
{
    [Serializable]
    public class DiffuseData
    {
        public DiffuseApp[] apps;
    }

    [Serializable]
    public class DiffuseApp
    {
        public string name;
        public string app_id;
        public string icon_url;
        public string image_url;
        public string market_url;
    }
}
