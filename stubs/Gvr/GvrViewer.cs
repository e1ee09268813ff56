// Stand-in for the Google VR SDK's viewer, which cannot run here: the VR mode flag and the viewer's
// back button, which the host presses.
public class GvrViewer {
	public static GvrViewer Instance = new GvrViewer ();
	public bool VRModeEnabled;
	public bool BackButtonPressed;
	private bool backPending;

	/// <summary>
	/// BackButtonPressed is true for the one update after the host pressed the button.
	/// </summary>
	public void UpdateState(){
		BackButtonPressed = backPending;
		backPending = false;
	}
	public void pressBack(){
		backPending = true;
	}
}

namespace Gvr.Internal {
	/// <summary>
	/// The controller's state, named by IControllerProvider; nothing reads it here.
	/// </summary>
	public class ControllerState {
	}
}
