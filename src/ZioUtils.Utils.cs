using System;
using UnityEngine;

namespace ZioUtils
{
    public static class Utils
    {
        /// <summary>
        /// Base64 with the URL-safe alphabet ('-' '_'), padding optional.
        /// </summary>
        public static byte[] Base64UrlDecode(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }

        /// <summary>
        /// The collider's box as a GUI rect (pixels, y down) under the orthographic main camera. The box
        /// is a unit square scaled by the object's localScale, centred on its position.
        /// </summary>
        public static Rect GetScreenRenderRect(BoxCollider2D collider)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return new Rect(Screen.width * 0.2f, Screen.height * 0.5f - 30f, Screen.width * 0.6f, 60f);
            }
            float unitY = Screen.height / (2f * camera.orthographicSize);
            float unitX = Screen.width / (2f * camera.orthographicSize * camera.aspect);
            Vector3 centre = collider.transform.position;
            Vector3 eye = camera.transform.position;
            Vector3 scale = collider.transform.localScale;
            float width = scale.x * unitX;
            float height = scale.y * unitY;
            float x = Screen.width * 0.5f + (centre.x - eye.x) * unitX;
            float y = Screen.height * 0.5f - (centre.y - eye.y) * unitY;
            return new Rect(x - width * 0.5f, y - height * 0.5f, width, height);
        }
    }
}
