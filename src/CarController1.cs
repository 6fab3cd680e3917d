/*
 * Drives a car along a list of waypoints by pushing its Rigidbody, switching between two travel
 * axes: force toward negative X, or toward positive Z. Holding the D key or the mouse button
 * switches to Z, and releasing it switches back. Trigger and collision callbacks set flags for
 * boost pads, slopes, obstacles, the finish line and failure. FixedUpdate reads those flags to
 * choose its forces and runs whichever brake turnRight, forward or turnFinal requested. Update
 * eases the yaw toward destRotation, detects a fall, delays the success call and advances
 * waypoints, adding coins and progress.
 */
using UnityEngine;

public class CarController1 : MonoBehaviour
{
	public string myName;
	private string ranking;

	float speedForce = 100f;//加速度
	float speedBaseX = -500f;//基础速度
	float speedBaseZ = 500f;//基础速度
	/// <summary>
	/// Only one of speedX and speedZ is nonzero after turnRight or forward, and that one marks the
	/// axis that gets the drive force, the boost and the obstacle slowdown.
	/// </summary>
	float speedX = -500f;
	float speedZ;

	float speedPlusX = 0f;
	float speedPlusZ = 0f;

	/// <summary>
	/// These widen the speed cap in FixedUpdate while on a boost pad: the X cap goes from -30 to
	/// -40 and the Z cap from 30 to 40.
	/// </summary>
	float overflowX;
	float overflowZ;

	private bool needBrakeFinal = false;
	private bool needBrakeRight = false;
	private bool needBrakeForward = false;
	private bool hasToFinal = false;

	private bool hasFail = false;
	private bool readySuccess = false;
	private float readySuccessTime = 0;
	/// <summary>
	/// These latch D presses from Update, because GetKeyDown holds for one frame only and
	/// FixedUpdate may not run in that frame; FixedUpdate clears each one after it handles it.
	/// </summary>
	private bool keyDownD = false;
	private bool keyUpD = false;

	bool isForward = true;//前进方向  往下  返回

	public Transform finalTarget;
	public Transform centerOfMass;
	private float carRotation = 0f;
	private float carRotationZ = -10f;
	/// <summary>
	/// A value of -1 means no yaw animation is pending, and any value of 0 or more is the target
	/// yaw in degrees.
	/// </summary>
	private float destRotation = -1f;
	private Transform target;
	private int targetIndex;
	private bool mIsOnRoad = false;
	private bool mIsUpSlope = false;
	private bool mIsDownSlope = false;
	private float mForceOffsetY = 0;
	public WheelCollider[] wheelColliders = new WheelCollider[4];
	public Transform[] trieMeshes = new Transform[4];
	public int maxTorque = 20;

	// Use this for initialization
	void Start()
	{
		// targetIndex starts at 0, so the first waypoint is the first target; Waypoints.points
		// must not be empty here.
		target = Waypoints.points[targetIndex];
		finalTarget = Waypoints.points[Waypoints.points.Length - 1];

		if (centerOfMass != null)
		{
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			// Rigidbody.centerOfMass is in local space, so the marker's world position is
			// converted first.
			rigidbody.centerOfMass = transform.InverseTransformPoint(centerOfMass.position);
		}
	}

	public void invisibleName()
	{
		transform.Find("CarName").gameObject.SetActive(false);
	}


	void OnTriggerEnter(Collider collider)
	{
		if ("Final" == collider.tag)
		{
			// A finish-line contact below height 0.5 counts as a failure rather than a finish, and
			// hasFail makes it fire once.
			if (transform.position.y < 0.5f)
			{
				if (hasFail == false)
				{
					Sound.Instance.StopEffect();
					hasFail = true;
					Handheld.Vibrate();
					GameObject.FindGameObjectWithTag("WrapCamera").GetComponent<GameManager1>().gameFail();
				}
			}
			else
			{
				turnFinal();
				// turnFinal runs on every entry, but only the first entry records a rank and
				// starts the delayed success call.
				if (!hasToFinal)
				{
					hasToFinal = true;
					Sound.Instance.StopEffect();
					// An empty rank list means this car finished first, so it gets the win sound.
					if (GameData.Instance.rankInfos.Count <= 0)
					{
						Sound.Instance.PlayEffect("player_win");
					}
					else
					{
						Sound.Instance.PlayEffect("ai_finish");
					}
					GameData.Instance.rankInfos.Add(new RankInfo(myName, GameData.Instance.curCoin));
					readySuccess = true;
				}
			}

		}
		else if ("SpeedPlus" == collider.tag)
		{
			// A boost adds 100 on the active axis in its travel direction, -100 on X or +100 on Z.
			speedPlusX = 0;
			if (speedX != 0)
			{
				overflowX = -10;
				speedPlusX = -100;
				Sound.Instance.StopEffect();
				Sound.Instance.PlayEffect("drive_plus", true);
			}
			speedPlusZ = 0;
			if (speedZ != 0)
			{
				overflowZ = 10;
				speedPlusZ = 100;
				Sound.Instance.StopEffect();
				Sound.Instance.PlayEffect("drive_plus", true);
			}
		}
		else if ("Coin" == collider.tag)
		{
			Sound.Instance.PlayEffect("coin");
			Destroy(collider.gameObject);
		}
		else if ("UpSlope" == collider.tag)
		{
			mIsUpSlope = true;
		}
		else if ("DownSlope" == collider.tag)
		{
			mIsDownSlope = true;
			mForceOffsetY = 0;
		}
		else if ("luZhang" == collider.tag)
		{
			// An obstacle cancels any boost and sets the active axis speed to 15 in the travel
			// direction, keeping the other velocity components.
			speedPlusX = 0;
			if (speedX != 0)
			{
				Rigidbody rigidbody = GetComponent<Rigidbody>();
				rigidbody.velocity = new Vector3(-15f, rigidbody.velocity.y, rigidbody.velocity.z);
			}
			speedPlusZ = 0;
			if (speedZ != 0)
			{
				Rigidbody rigidbody = GetComponent<Rigidbody>();
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 15f);
			}
		}
	}

	void OnTriggerExit(Collider collider)
	{
		// Leaving a boost pad clears the extra force and the cap overflow and restarts the drive
		// sound.
		if ("SpeedPlus" == collider.tag)
		{
			speedPlusX = 0f;
			speedPlusZ = 0f;
			overflowX = 0;
			overflowZ = 0;
			Sound.Instance.StopEffect();
			Sound.Instance.PlayEffect("drive");
		}
		else if ("UpSlope" == collider.tag)
		{
			mIsUpSlope = false;
			mForceOffsetY = 0;
		}
		else if ("DownSlope" == collider.tag)
		{
			mIsDownSlope = false;
			mForceOffsetY = 0;
		}
		else if ("luZhang" == collider.tag)
		{
			speedPlusX = 0f;
			speedPlusZ = 0f;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if ("jianSu" == collision.gameObject.tag)
		{
			Sound.Instance.PlayEffect("impact_ground");
		}
		else if ("RoadMap" == collision.gameObject.tag)
		{
			mIsOnRoad = true;
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if ("RoadMap" == collision.gameObject.tag)
		{
			mIsOnRoad = false;
		}
	}

	void UpdateMeshesPositions()
	{
		// Wheel colliders and meshes are paired by index, and four of each are assumed.
		for (int i = 0; i < 4; i++)
		{
			Quaternion quat;
			Vector3 position;
			wheelColliders[i].GetWorldPose(out position, out quat);
			trieMeshes[i].position = position;
			trieMeshes[i].rotation = quat;
		}
	}

	void Update()
	{
		// The |= keeps a press seen in any frame until FixedUpdate consumes it.
		keyDownD |= Input.GetKeyDown(KeyCode.D);
		keyUpD |= Input.GetKeyUp(KeyCode.D);
		if (destRotation >= 0)
		{
			// The Lerp step is deltaTime times 5, so at deltaTime 0.02 a turn from 0 to 90 first
			// moves 9 degrees; within 1 degree it snaps to the target.
			carRotation = Mathf.Lerp(carRotation, destRotation, Time.deltaTime * 5);
			if (Mathf.Abs(carRotation - destRotation) < 1)
			{
				carRotation = destRotation;
				destRotation = -1;
			}
		}

		if (!hasToFinal && !hasFail)
		{
			// Dropping below height -7 before finishing counts as failure.
			if (transform.position.y < -7)
			{
				Sound.Instance.StopEffect();
				hasFail = true;
				Handheld.Vibrate();
				GameObject.FindGameObjectWithTag("WrapCamera").GetComponent<GameManager1>().gameFail();
			}
		}

		if (readySuccess)
		{
			readySuccessTime += Time.deltaTime;
			if (readySuccessTime > 1)
			{
				readySuccess = false;
				GameObject.FindGameObjectWithTag("WrapCamera").GetComponent<GameManager1>().gameSuccess();
			}
		}

		// Within 20 units of the target, the car earns 5 coins and 1/N progress, so 10 waypoints
		// give 0.1 each; after the last one, target becomes null and the check stops.
		if (target != null && Mathf.Abs(Vector3.Distance(transform.position, target.position)) < 20)
		{
			GameData.Instance.curCoin += 5;
			GameObject.FindGameObjectWithTag("PanelGame").GetComponent<PanelGame>().addProgress(1.0f / Waypoints.points.Length);
			targetIndex++;
			if (targetIndex < Waypoints.points.Length)
			{
				target = Waypoints.points[targetIndex];
			}
			else
			{
				target = null;
			}
		}
	}
	void moveCar()
	{
		var h = Input.GetAxis("Horizontal");
		var v = Input.GetAxis("Vertical");

		// This maps horizontal input from -1..1 to steering angles of 0..180, so no input gives
		// 90, the same fixed angle as the rear wheels.
		var angle = (h * 90) + 90;

		wheelColliders[0].steerAngle = angle;
		wheelColliders[1].steerAngle = angle;
		wheelColliders[2].steerAngle = 90;
		wheelColliders[3].steerAngle = 90;

		for (int i = 0; i < 4; ++i)
			wheelColliders[i].motorTorque = -v * maxTorque;
	}

	void FixedUpdate()
	{
		// The branches exclude each other, so a D press and release latched in the same step are
		// handled over two steps, the press first.
		if (Input.GetKeyDown(KeyCode.A))
		{
			print("keycode A");
		}
		else if (keyDownD)
		{
			keyDownD = false;
			print("keycode D");
			turnRight();
		}
		else if (keyUpD)
		{
			keyUpD = false;
			print("up keycode D");
			forward();
		}
		else if (Input.GetKeyDown(KeyCode.W))
		{
			print("keycode W");
		}
		else if (Input.GetKeyDown(KeyCode.S))
		{
			print("keycode S");
		}


		// 通过屏幕点击判断左右移动
		if (Input.GetMouseButton(0))
		{
			// toRight holds the pressed state, so turnRight and forward run only on press and
			// release edges, and only after startMove and before finishing.
			if (!toRight)
			{
				if (!hasToFinal && GameData.Instance.startMove)
				{
					toRight = true;
					turnRight();
				}
			}
		}
		else
		{
			if (toRight)
			{
				if (!hasToFinal && GameData.Instance.startMove)
				{
					toRight = false;
					forward();
				}
			}
		}

		if (GameData.Instance.startMove)
		{
			invisibleName();
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			if (!hasToFinal)
			{
				// Drive force is added only while both axes are under their caps. Random.Range on
				// ints excludes the max, so on X with a boost the force is -500 + (-100..-1) -
				// 100, that is -700..-601.
				if (rigidbody.velocity.x > -30 + overflowX)
				{
					if (rigidbody.velocity.z < 30 + overflowZ)
					{
						int randomSpeedX = 0;
						if (speedX != 0)
						{
							randomSpeedX = Random.Range(-100, 0);
						}
						int randomSpeedZ = 0;
						if (speedZ != 0)
						{
							randomSpeedZ = Random.Range(0, 100);
						}
						rigidbody.AddForce(new Vector3(speedX + randomSpeedX + speedPlusX, 0f, speedZ + randomSpeedZ + speedPlusZ));
					}
				}
			}

			// Rising faster than 5 gets a downward force of 400, and falling faster than 5 gets an
			// upward one.
			if (rigidbody.velocity.y > 5)
			{
				carRotationZ = -10f;
				mForceOffsetY = -400;
			}
			else if (rigidbody.velocity.y < -5)
			{
				carRotationZ = 10f;
				mForceOffsetY = 400;
			}
			else
			{
				carRotationZ = 0f;
				mForceOffsetY = 0;
			}
			// Height then overrides: from 1 to 5 gives -400 and from 5 up gives -100. A slope flag
			// overrides last: an up slope gives +20 and a down slope ends at -400.
			if ((transform.position.y > 1 && transform.position.y < 5))
			{
				mForceOffsetY = -400;
			}
			else if (transform.position.y > 1)
			{
				mForceOffsetY = -100;
			}
			if (mIsUpSlope)
			{
				mForceOffsetY = 20;
			}
			else if (mIsDownSlope)
			{
				if (mForceOffsetY > -30)
				{
					mForceOffsetY -= 0.1f;
				}
				mForceOffsetY = -400;
			}
			rigidbody.AddForce(new Vector3(0, mForceOffsetY, 0));

			// Only yaw is set each step, so pitch and roll return to zero while moving.
			transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
		}
		else
		{
			// Before startMove, velocity is zeroed every step, which holds the car still.
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			rigidbody.velocity = new Vector3(0f, 0f, 0f);
		}

		// Each brake routine runs every step until its own exit condition clears its flag.
		if (needBrakeRight)
		{
			brakeRight();
		}
		if (needBrakeForward)
		{
			brakeForward();
		}
		if (needBrakeFinal)
		{
			brakeFinal();
		}
	}

	bool toRight = false;

	public void turnFinal()
	{
		// The final approach drives along +Z. The target yaw is 60 if the car was moving along X
		// and 0 otherwise, and brakeFinal brakes the same axis that isForward selects.
		speedZ = speedBaseZ;
		speedX = 0;
		if (isForward)
		{
			destRotation = 60;
		}
		else
		{
			destRotation = 0;
		}
		// This applies the current carRotation, not the target, and Update then animates toward
		// destRotation.
		transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
		needBrakeFinal = true;
	}

	public void turnRight()
	{
		isForward = false;
		speedZ = speedBaseZ;
		speedX = 0;
		destRotation = 90;
		transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
		needBrakeRight = true;
		Sound.Instance.StopEffect();
		Sound.Instance.PlayEffect("vehicle_skid_01");
	}
	public void forward()
	{
		isForward = true;
		speedZ = 0;
		speedX = speedBaseX;
		destRotation = 0;
		transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
		needBrakeForward = true;
	}

	public void brakeRight()
	{
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		// A push of +300 on X each step slows the negative-X motion until it is above -0.1, then
		// that component is zeroed.
		rigidbody.AddForce(new Vector3(300f, 0f, 0));
		if (rigidbody.velocity.x > -0.1f)
		{
			rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, rigidbody.velocity.z);
			needBrakeRight = false;
		}
	}

	public void brakeForward()
	{
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		// This mirrors brakeRight on Z, and at the end it resumes the looping drive sound unless
		// the car has finished.
		rigidbody.AddForce(new Vector3(0f, 0f, -300f));
		if (rigidbody.velocity.z < 0.1)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0f);
			needBrakeForward = false;
			Sound.Instance.StopEffect();
			if (!hasToFinal)
			{
				Sound.Instance.PlayEffect("drive", true);
			}
		}
	}

	public void brakeFinal()
	{
		Rigidbody rigidbody = GetComponent<Rigidbody>();

		if (isForward)
		{
			if (rigidbody.velocity.x < -1)
			{
				// A force of 100 brakes while the speed is above 1, then the whole velocity,
				// including Y, is zeroed.
				rigidbody.AddForce(new Vector3(100f, 0f, 0));
			}
			else
			{
				rigidbody.AddForce(new Vector3(10f, 0f, 0));
				rigidbody.velocity = new Vector3(0f, 0f, 0f);
				needBrakeFinal = false;
			}
		}
		else
		{
			if (rigidbody.velocity.z > 1)
			{
				rigidbody.AddForce(new Vector3(0, 0f, -100));
			}
			else
			{
				rigidbody.AddForce(new Vector3(0, 0f, -10));
				rigidbody.velocity = new Vector3(0f, 0f, 0f);
				needBrakeFinal = false;
			}
		}
	}
}
