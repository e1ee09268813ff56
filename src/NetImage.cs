using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Loads an image from a URL into the sibling Image, retrying every frame until it succeeds.
/// </summary>
public class NetImage : MonoBehaviour {
	private string imageUrl;
	private bool success = true;
	private bool isLoading = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (success) {
			return;
		}
		// Prevents a second download while one is running.
		if (isLoading) {
			return;
		}
		StartCoroutine (getImage ());
	}
	public void setImage(string url){
		// An empty URL keeps the current sprite and state.
		if(url == string.Empty){
			return;
		}
		imageUrl = url;
		success = false;
		isLoading = false;
	}
	private IEnumerator getImage(){

		isLoading = true;
		WWW w = new WWW(imageUrl);


		yield return w;
		
		if(w.error != null){
			Debug.LogWarning("imageUrl=" + imageUrl);
			Debug.LogError("Error:" + w.error);
			// Leaving success false with isLoading false makes Update start another download next
			// frame, so a failing URL is retried indefinitely.
			isLoading = false;
			yield break;
		}
		Image image =  GetComponent<Image>();
		// Pivot at the lower-left corner and the full texture size as the rectangle.
		Sprite sprite = Sprite.Create(w.texture, new Rect(0, 0, w.texture.width, w.texture.height), new Vector2(0.0f,0.0f));
		image.sprite = sprite;
		isLoading = false;
		success = true;
	}
}
