/*
 * Forwards hover changes to a ListBuilder, recording this button's index as the selected one and
 * marking or unmarking it; without a ListBuilder nothing happens.
 */
using UnityEngine;
 
public class MenuButton : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
		OnDoubleClick,
		None,
	}
	
	public Menu menu;
	public int indexButton;
	public ListBuilder listBuilder;
	
	void OnHover (bool isOver)
	{
		if (listBuilder != null) {
			if (isOver) {
				listBuilder.selectedButtonMenu = indexButton;
				// If the cursor was in the list, the button is unselected first and then selected
				// again.
				if (listBuilder.cursorInList)
					listBuilder.unselectedButton(indexButton);
				listBuilder.cursorInList = false;
				listBuilder.selectUnselectedButton (indexButton);
			} else {
				listBuilder.selectedButtonMenu = indexButton;
				listBuilder.unselectedButton (indexButton);
			}
		}
	}
}
