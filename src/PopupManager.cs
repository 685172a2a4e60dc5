/*
 * Every frame, swaps the header sprites and the label colour and outline colour, depending on
 * whether the UIPopupList on the same object is open.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	public UISprite startTop;
	public UISprite clickedTop;
	public UILabel label;
	
	public Color normalColor;
	public Color clickColor;
	
	private UIPopupList popup;
	
	void Start()
	{
		popup = GetComponent<UIPopupList>();
	}
	
	void Update()
	{
		if(popup != null && popup.isOpen)
		{
			startTop.alpha = 0;
			clickedTop.alpha = 1;
			label.color = clickColor;
			label.effectColor = normalColor;
		}
		// The two checks exclude each other, so each frame applies exactly one look.
		if(popup != null && !popup.isOpen)
		{
			startTop.alpha = 1;
			clickedTop.alpha = 0;
			label.color = normalColor;
			label.effectColor = clickColor;
		}
	}
}
