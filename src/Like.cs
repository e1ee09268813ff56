/*
 * Counts gaze selections and plays the child particle system on each. The count starts at 0 in
 * every instance and is kept only in the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Like : MonoBehaviour ,GazeAction{
	public Text count;
	private int mCount;
	private ParticleSystem ps;
	// Use this for initialization
	void Start () {
		ps = GetComponentInChildren<ParticleSystem> ();
		count.text = mCount.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void onGazeExit()
    {

    }
    public void onGazeSelected()
    {
        ps.Play();
        mCount ++;
		count.text = mCount.ToString ();
    }
    public void onGazeStart()
    {

    }
}
