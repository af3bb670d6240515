/*
 * On wake, caches the attached SysFontText and its starting font size when such a component
 * exists.
 */
using UnityEngine;

public class TextSetting : MonoBehaviour {

	public	string LangTitle;

	SysFontText Text;
	int			iOriginalFontSize_;

	void Awake()
	{
		if( GetComponent<SysFontText>() != null )
		{
			Text = GetComponent<SysFontText>();
			iOriginalFontSize_ = Text.FontSize;
		}
	}

	void OnEnable(){
	}
}
