/*
 * Base for paged lists: PreButton and NextButton call these methods, and GameList and
 * LocalVideoList override them.
 */
using UnityEngine;

public class PageSelectInterface : MonoBehaviour {
	public virtual void nextPage(){

	}
	public virtual void prePage(){
		
	}
}
