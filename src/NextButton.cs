/*
 * Gaze button that calls nextPage on whichever list is assigned to pageSelect. disable and enable
 * only grey or whiten the text, so selection still calls nextPage, which checks the page bounds
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextButton : MonoBehaviour,GazeAction {
	public Text text;
	public PageSelectInterface pageSelect;
	private Animator animator;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void disable(){
		text.color = Color.gray;
	}
	public void enable(){
		text.color = Color.white;
	}
    public void onGazeExit()
    {
		animator.SetTrigger ("Leave");
    }
    public void onGazeSelected()
    {
        pageSelect.nextPage();

    }
    public void onGazeStart()
    {
		animator.SetTrigger ("Enter");
    }
}
