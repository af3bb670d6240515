// Stands in for WebViewObject (unity-webview): src only holds one in a field and destroys it.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
}
