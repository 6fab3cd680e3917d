/*
 * Moves the camera through three phases picked each frame by GameData flags: an opening sweep from
 * a fixed spot to a point behind the player, a steady follow at a fixed offset, and a slower
 * closing sweep toward the last waypoint. initCamera or resetEndPosition sets up the opening sweep
 * and endCamera sets up the closing one, and each must run before its flag is raised, because
 * Update only eases from the start values toward the end values.
 */
using UnityEngine;
public class CameraFollow : MonoBehaviour {

    public GameObject target;

    private Vector3 startPosition = new Vector3(10, 20, -20);
    private Vector3 endPosition = new Vector3(13, 20, -20);
    private float startRotation = 0;
    private float endRotation = -40;
        
	void Start () {

	}
	
	void Update () {
        if (GameData.Instance.startMoveCamera)
        {
            // Each frame closes a fixed share of the remaining gap: at 60 fps, deltaTime*3 is
            // 0.05, so the yaw goes from 0 to -2 on the first frame and slows as it nears -40.
            startPosition = Vector3.Lerp(startPosition, endPosition, Time.deltaTime * 3);
            startRotation = Mathf.Lerp(startRotation, endRotation, Time.deltaTime * 3);

            // Only the yaw gap decides when the sweep ends; the position snaps to its end at the
            // same moment, and control passes to follow mode.
            if (Mathf.Abs(endRotation - startRotation) < 1)
            {
                transform.position = endPosition;
                transform.rotation = Quaternion.Euler(new Vector3(0, endRotation, 0));
                GameData.Instance.startFollowCamera = true;
                GameData.Instance.startMoveCamera = false;
            }
            else
            {
                transform.position = startPosition;
                transform.rotation = Quaternion.Euler(new Vector3(0, startRotation, 0));
            }
        }

        if (GameData.Instance.endMoveCamera)
        {
            // Uses the same easing at a third of the rate, and never hands over to follow mode.
            startPosition = Vector3.Lerp(startPosition, endPosition, Time.deltaTime);
            startRotation = Mathf.Lerp(startRotation, endRotation, Time.deltaTime);

            if (Mathf.Abs(endRotation - startRotation) < 1)
            {
                transform.position = endPosition;
                transform.rotation = Quaternion.Euler(new Vector3(0, endRotation, 0));
                GameData.Instance.endMoveCamera = false;
            }
            else
            {
                transform.position = startPosition;
                transform.rotation = Quaternion.Euler(new Vector3(0, startRotation, 0));
            }
        }
        
        if (GameData.Instance.startFollowCamera)
        {
            // Keeps the camera 13 along x and 20 back along z from the target at height 20, and
            // leaves the yaw where the sweep set it.
            transform.position = new Vector3(target.transform.position.x + 13, 20, target.transform.position.z - 20);
        }
	}

    /// <summary>
    /// 重置起始位置
    /// </summary>
    public void resetEndPosition() {
        initCamera();
        // Offsets the end point by the target's ground position, so the sweep ends exactly where
        // follow mode places the camera: a target at (100, 0, 50) gives (113, 20, 30).
        endPosition += new Vector3(target.transform.position.x, 0, target.transform.position.z);        
    }

    /// <summary>
    /// 初始化视角
    /// </summary>
    public void initCamera() {
        startPosition = new Vector3(10, 20, -20);
        endPosition = new Vector3(13, 20, -20);
        startRotation = 0;
        endRotation = -40;
        transform.position = startPosition;
        transform.rotation = Quaternion.Euler(new Vector3(0, startRotation, 0));
    }

    public void endCamera() {
        startPosition = transform.position;
        // Needs at least one waypoint; the sweep ends 30 units past the last one in z and turns
        // the camera from -40 to -180 degrees.
        Vector3 point = Waypoints.points[Waypoints.points.Length-1].position;
        endPosition = new Vector3(point.x, 20, point.z + 30);
        startRotation = -40;
        endRotation = -180;
    }
}
