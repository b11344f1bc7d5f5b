/*
 * Moves a button's first child label down to y 2.12 while the button is pressed, and back to 10.85
 * on release or drag-out.
 */
using UnityEngine;
public class PopUpButtons : MonoBehaviour {
	private Transform childLable;
	void Start () {
		childLable=transform.GetChild(0);
	}
	void OnPress(bool isPress){
		if(isPress){
			childLable.localPosition=new Vector3(childLable.localPosition.x,2.12f,0);
		}else{
			childLable.localPosition=new Vector3(childLable.localPosition.x,10.85f,0);
		}
	}
	void OnDragOut(){
		childLable.localPosition=new Vector3(childLable.localPosition.x,10.85f,0);
	}
}
