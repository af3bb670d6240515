using UnityEngine;

/// <summary>
/// Plain tile: its piece matches, swaps and falls; hits do nothing to it. The rule answers are the
/// PanelDefinition defaults.
/// </summary>
[AddComponentMenu("JMF/Panels/BasicPanel")]
public class BasicPanel : PanelDefinition
{
}
