using UnityEngine;

/// <summary>
/// On the main camera: shakes it, and zooms it in on a target (moving toward it in x and y while
/// narrowing the orthographic view to the given size).
/// </summary>
public class CameraAdjuster : MonoBehaviour {

	// How fast a zoom closes in: the share of the remaining way covered per second.
	public float zoomSpeed = 3f;

	private Camera cam;
	private GameObject target;
	private Vector3 targetPos;
	private float targetSize;
	private float speed;
	private bool follow;
	private bool zooming;
	private Vector3 startPos;
	private float startSize;

	void Awake () {
		cam = GetComponent<Camera>();
		startPos = transform.position;
		startSize = cam.orthographicSize;
		WinState.OnPlayersRespawn += ZoomOut;
	}

	void OnDestroy () {
		WinState.OnPlayersRespawn -= ZoomOut;
	}

	// A round's zoom ends when the players respawn for the next round.
	void ZoomOut () {
		zooming = false;
		transform.position = startPos;
		cam.orthographicSize = startSize;
	}

	public void Shake (float xAmount, float yAmount, float time) {
		iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(xAmount, yAmount, 0), "time", time, "islocal", true));
	}

	public void ZoomIn (GameObject zoomTarget, float size) {
		ZoomIn(zoomTarget, size, zoomSpeed, false);
	}

	/// <summary>
	/// With followTarget the camera keeps tracking the target as it moves; otherwise it closes in
	/// on where the target was when called.
	/// </summary>
	public void ZoomIn (GameObject zoomTarget, float size, float zoomInSpeed, bool followTarget) {
		target = zoomTarget;
		targetPos = zoomTarget.transform.position;
		targetSize = size;
		speed = zoomInSpeed;
		follow = followTarget;
		zooming = true;
	}

	void LateUpdate () {
		if (!zooming) {
			return;
		}
		if (follow && target != null) {
			targetPos = target.transform.position;
		}
		float t = speed * Time.deltaTime;
		Vector3 pos = transform.position;
		transform.position = new Vector3(Mathf.Lerp(pos.x, targetPos.x, t), Mathf.Lerp(pos.y, targetPos.y, t), pos.z);
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, targetSize, t);
	}
}
