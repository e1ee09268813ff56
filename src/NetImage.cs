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
	private Sprite loaded;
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
		string url = imageUrl;
		WWW w = new WWW(url);


		yield return w;
		// A newer setImage came while this one loaded; only the newest download shows its picture.
		if (url != imageUrl) {
			yield break;
		}
		
		if(w.error != null){
			Debug.LogWarning("imageUrl=" + imageUrl);
			Debug.LogError("Error:" + w.error);
			// Leaving success false with isLoading false makes Update start another download next
			// frame, so a failing URL is retried indefinitely.
			isLoading = false;
			yield break;
		}
		Image image =  GetComponent<Image>();
		// Pivot at the lower-left corner and the full texture size as the rectangle. Each read of
		// w.texture makes a new texture, so it is read once.
		Texture2D texture = w.texture;
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.0f,0.0f));
		release ();
		loaded = sprite;
		image.sprite = sprite;
		isLoading = false;
		success = true;
	}
	void OnDestroy(){
		release ();
	}
	/// <summary>
	/// Frees the texture and sprite of the last load; they are no assets, so nothing else frees them.
	/// </summary>
	private void release(){
		if (loaded != null) {
			Destroy (loaded.texture);
			Destroy (loaded);
		}
	}
}
