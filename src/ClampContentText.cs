/*
 * Looks up a key through the XML manager's Get_XmlString, writes the result into the sibling
 * RPGTextMesh, and shrinks the font to fit the mesh's draw area. A few keys get fixed sizes in
 * Japanese and English. OnEnable swaps the font and materials by system language.
 */
using UnityEngine;
using Candlelight;

public class ClampContentText : MonoBehaviour {
    public string NeedText = string.Empty;

    public bool bScale = false;
    public bool isOutline = false;

    private string text;
    public string Text
    {
        get { return text; }
        set
        {
            // The assigned value is a lookup key, and the getter returns the looked-up string, not
            // what was assigned.
            text = MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(value);
            CheckTextFontSizeChange(text);
        }
    }

    private RPGTextMesh textMesh;
    private float originalFontSize = 1.0f;

    void Awake()
    {
        textMesh = GetComponent<RPGTextMesh>();
        originalFontSize = textMesh.Size;

        // With no key, the text already on the mesh is fitted as it is, without any lookup.
        if (NeedText != string.Empty)
        {
            Text = NeedText;
            // The setter has already applied these same sizes through CheckTextFontSizeChange.
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                if (NeedText == "NO")
                {
                    textMesh.Size = 1.2f;
                }
                else if (NeedText == "moves")
                {
                    textMesh.Size = 0.45f;
                }
            }
        }
        else
        {
            CheckTextFontSizeChange(textMesh.Text);
        }
    }

    void OnEnable()
    {
        if (!isOutline)
        {
            textMesh.EnableOutline = false;
        }

        // English reuses the Korean font and material. Other languages keep whatever the mesh
        // already has.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                textMesh.FontType = MonoSingleton<MainSystem>.inst.KoreanFont;
                textMesh.CustomDetailMaterial = MonoSingleton<MainSystem>.inst.KoreanFontMaterial;
                textMesh.GetComponent<MeshRenderer>().material = MonoSingleton<MainSystem>.inst.KoreanFontMaterial;
                textMesh.RefreshMesh(true);
                break;
            case SystemLanguage.English:
                textMesh.FontType = MonoSingleton<MainSystem>.inst.KoreanFont;
                textMesh.CustomDetailMaterial = MonoSingleton<MainSystem>.inst.KoreanFontMaterial;
                textMesh.GetComponent<MeshRenderer>().material = MonoSingleton<MainSystem>.inst.KoreanFontMaterial;
                textMesh.RefreshMesh(true);
                break;
            case SystemLanguage.Japanese:
                textMesh.FontType = MonoSingleton<MainSystem>.inst.JapaneseFont;
                textMesh.CustomDetailMaterial = MonoSingleton<MainSystem>.inst.JapaneseFontMaterial;
                textMesh.GetComponent<MeshRenderer>().material = MonoSingleton<MainSystem>.inst.JapaneseFontMaterial;
                textMesh.WordSpacing = 1.0f;
                textMesh.RefreshMesh(true);
                break;
            default:
                break;
        }
    }

    public void CheckTextFontSizeChange(string text)
    {
        // The Text setter can run before Awake has cached the component, so the mesh is fetched
        // here when needed.
        if (textMesh == null)
        {
            textMesh = GetComponent<RPGTextMesh>();
        }

        textMesh.Text = text;

        // With bScale set, the text is still written, but the mesh keeps its own size and the
        // language overrides are skipped.
        if (bScale)
            return;

        // Estimates the size from the draw area per character, rounded down to one decimal. For
        // example, a 4×1 area with 10 characters gives sqrt(0.44)=0.663, so the size is 0.6. The
        // result can only lower the size, never raise it.
        float textSize = Mathf.Floor(Mathf.Sqrt(textMesh.DrawSize.x * textMesh.DrawSize.y * 1.1f / textMesh.Text.Length) * 10) * 0.1f;

        if (textMesh.Size > textSize)
        {
            textMesh.Size = textSize;
        }

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            if (NeedText == "NO")
            {
                textMesh.Size = 1.2f;
            }
            else if (NeedText == "moves")
            {
                textMesh.Size = 0.45f;
            }
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            if (NeedText == "double_reward" || NeedText == "doublescore")
            {
                // Only an exact 0.7 steps down to 0.6.
                if (textMesh.Size == 0.7f)
                {
                    textMesh.Size = 0.6f;
                }
            }
        }
    }
}
